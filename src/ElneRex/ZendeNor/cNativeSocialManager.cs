using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// Base of the platform social managers: registers itself as cNativeSocial's agent, signs the player in and out,
	/// posts the best score on sign-in, and refreshes the configured leaderboards no more often than each allows.
	/// </summary>
	public abstract class cNativeSocialManager : MonoBehaviour, NativeSocialAgent
	{
		public enum eLeaderboardPlayerScope
		{
			GLOBAL,
			FRIENDS_ONLY
		}

		public enum eLeaderboardTimeScope
		{
			TODAY,
			WEEK,
			ALL_TIME
		}

		/// <summary>
		/// Raised the first time ever (on this device) that the player signs in.
		/// </summary>
		public static event Action OnFirstEverAuthenticatedSuccess;

		const string m_FirstEverAuthenticatedKey = "NativeSocialHasAuthenticated";
		const string m_SignInOnStartKey = "NativeSocialSignInOnStart";

		bool m_bLoggedIn = false;

		public abstract string SocialName { get; }

		protected abstract IEnumerable<cNativeSocialLeaderboard> GetLeaderboards();

		protected virtual void Awake()
		{
			cNativeSocial.setAgent(this);
		}

		void Start()
		{
			// A player who signed in before is signed in again silently.
			if (PlayerPrefs.GetInt(m_SignInOnStartKey, 0) == 1)
			{
				Authenticate(null);
			}
		}

		void OnApplicationPause(bool paused)
		{
			if (!paused && m_bLoggedIn)
			{
				RefreshLeaderboards();
			}
		}

		public bool IsLoggedIn()
		{
			return m_bLoggedIn;
		}

		public void DoLogInButtonAction()
		{
			if (!m_bLoggedIn)
			{
				Authenticate(null);
			}
		}

		public void DoLogOutButtonAction()
		{
			if (m_bLoggedIn)
			{
				NativeSocialService.SignOut(SocialName);
				m_bLoggedIn = false;

				PlayerPrefs.SetInt(m_SignInOnStartKey, 0);
				PlayerPrefs.Save();
			}
		}

		public void ShowAchievements()
		{
			DoWhenLoggedIn(() => NativeSocialService.ShowAchievements(SocialName));
		}

		public void ShowLeaderboard(string name)
		{
			cNativeSocialLeaderboard leaderboard = FindLeaderboard(name);
			if (leaderboard == null)
			{
				Debug.LogWarning("[cNativeSocialManager] No leaderboard linked to " + name);
				return;
			}

			DoWhenLoggedIn(() => NativeSocialService.ShowLeaderboard(SocialName, leaderboard.m_Name));
		}

		void DoWhenLoggedIn(Action action)
		{
			if (m_bLoggedIn)
			{
				action();
			}
			else
			{
				Authenticate(action);
			}
		}

		void Authenticate(Action onSuccess)
		{
			NativeSocialService.SignIn(SocialName, success =>
			{
				m_bLoggedIn = success;
				if (!success)
				{
					return;
				}

				PlayerPrefs.SetInt(m_SignInOnStartKey, 1);
				bool bFirstEver = PlayerPrefs.GetInt(m_FirstEverAuthenticatedKey, 0) == 0;
				if (bFirstEver)
				{
					PlayerPrefs.SetInt(m_FirstEverAuthenticatedKey, 1);
				}
				PlayerPrefs.Save();

				if (bFirstEver && OnFirstEverAuthenticatedSuccess != null)
				{
					OnFirstEverAuthenticatedSuccess();
				}

				// Scores made while signed out reach the leaderboards now.
				cSaveDataComponent_Player player = cSaveDataComponent_Player.GetInstance();
				if (player != null)
				{
					foreach (cNativeSocialLeaderboard leaderboard in GetLeaderboards())
					{
						PostScore(leaderboard, player.GetSaveData().GetHighScore());
					}
				}

				RefreshLeaderboards();

				if (onSuccess != null)
				{
					onSuccess();
				}
			});
		}

		void PostScore(cNativeSocialLeaderboard leaderboard, long score)
		{
			NativeSocialService.ReportScore(SocialName, leaderboard.m_Name, score, success =>
			{
				// A new score makes the next refresh worth doing at once.
				if (success)
				{
					leaderboard.ForceAllowRefresh();
				}
			});
		}

		void RefreshLeaderboards()
		{
			foreach (cNativeSocialLeaderboard leaderboard in GetLeaderboards())
			{
				if (leaderboard.CanLeaderboardBeRefreshed())
				{
					cNativeSocialLeaderboard refreshing = leaderboard;
					NativeSocialService.LoadScores(SocialName, leaderboard.m_Name, leaderboard.m_PlayerScope.ToString(), leaderboard.m_TimeScope.ToString(), success =>
					{
						if (success)
						{
							refreshing.LeaderboardHasRefreshed();
						}
					});
				}
			}
		}

		cNativeSocialLeaderboard FindLeaderboard(string name)
		{
			foreach (cNativeSocialLeaderboard leaderboard in GetLeaderboards())
			{
				if (leaderboard.m_LinkToLeaderboardName == name)
				{
					return leaderboard;
				}
			}
			return null;
		}
	}
}
