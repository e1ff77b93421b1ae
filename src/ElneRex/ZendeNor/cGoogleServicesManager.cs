/*
 * The Google Play Games form of cNativeSocialManager. GetLeaderboards gives the base class this
 * component's Inspector-filled leaderboard list, and Awake and OnDestroy keep the static reference
 * that GetInstance returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// The Android social manager (Google Play Games) with its leaderboards.
	/// </summary>
	public class cGoogleServicesManager : cNativeSocialManager
	{
		static cGoogleServicesManager m_Instance;

		public List<cGoogleServicesLeaderboard> m_Leaderboards = new List<cGoogleServicesLeaderboard>();

		public override string SocialName
		{
			get { return "Google Play Games"; }
		}

		protected override void Awake()
		{
			m_Instance = this;
			base.Awake();
		}

		void OnDestroy()
		{
			// Each Awake overwrites the reference, so it is cleared only while it still points at
			// this object; destroying an older copy therefore keeps a newer one reachable.
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}

		public static cGoogleServicesManager GetInstance()
		{
			return m_Instance;
		}

		protected override IEnumerable<cNativeSocialLeaderboard> GetLeaderboards()
		{
			return m_Leaderboards;
		}
	}
}
