/*
 * The Game Center form of cNativeSocialManager. GetLeaderboards gives the base class this
 * component's Inspector-filled leaderboard list, and Awake and OnDestroy keep the static reference
 * that GetInstance returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// The iOS social manager (Game Center) with its leaderboards.
	/// </summary>
	public class cGameCenterManager : cNativeSocialManager
	{
		static cGameCenterManager m_Instance;

		public List<cGameCenterLeaderboard> m_Leaderboards = new List<cGameCenterLeaderboard>();

		public override string SocialName
		{
			get { return "Game Center"; }
		}

		protected override void Awake()
		{
			m_Instance = this;
			base.Awake();
		}

		void OnDestroy()
		{
			// Each Awake overwrites the reference, so it is cleared only while it still points at
			// this object; destroying an older copy therefore keeps the newer one reachable.
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}

		public static cGameCenterManager GetInstance()
		{
			return m_Instance;
		}

		protected override IEnumerable<cNativeSocialLeaderboard> GetLeaderboards()
		{
			return m_Leaderboards;
		}
	}
}
