using UnityEngine;

namespace ElneRex
{
	/// <summary>
	/// The conditions for asking the player to rate the app. "Pass..." checks and, when it passes, clears the
	/// additional conditions (at most one request per app session unless the game sets them again);
	/// "HasPassed..." only checks.
	/// </summary>
	public class cRateMeRules
	{
		//runs the player must have completed before the first request
		const int m_RunsBeforeFirstRequest = 5;

		//runs the player must complete on a new version of the app before being asked again
		const int m_RunsBeforeNewVersionRequest = 3;

		//time after the player said "later" before asking again (2 weeks)
		const int m_SecondsBeforeReRequest = 14 * 24 * 60 * 60;

		//completed runs when the app was upgraded; -1 = taken at the next check, when the stats are loaded
		const string m_RunsAtVersionUpgradeKey = "RateMeRunsAtVersionUpgrade";
		//the version those runs belong to: the manager reports the upgrade at every start until the player is asked
		const string m_UpgradeVersionKey = "RateMeUpgradeVersion";

		bool m_HasPassedAdditionalConditions = false;

		public void SetupRules()
		{
			if (PlayerPrefs.HasKey(m_RunsAtVersionUpgradeKey) == false)
				PlayerPrefs.SetInt(m_RunsAtVersionUpgradeKey, 0);

			m_HasPassedAdditionalConditions = true;
		}

		public void OnVersionUpgraded()
		{
			int version = FatApp.GetInstance().GetP4Version();
			if (PlayerPrefs.GetInt(m_UpgradeVersionKey, -1) != version)
			{
				PlayerPrefs.SetInt(m_UpgradeVersionKey, version);
				PlayerPrefs.SetInt(m_RunsAtVersionUpgradeKey, -1);
			}
		}

		public bool GetHasPassedAdditionalConditions()
		{
			return m_HasPassedAdditionalConditions;
		}

		public void SetHasPassedAdditionalConditions(bool passed)
		{
			m_HasPassedAdditionalConditions = passed;
		}

		///PASS (clears the additional conditions when passed)
		public bool PassRulesForFirstRequest()
		{
			return ClearIfPassed(HasPassedRulesForFirstRequest());
		}

		public bool PassRulesForNewVersionRequest()
		{
			return ClearIfPassed(HasPassedRulesForNewVersionRequest());
		}

		public bool PassRulesForReRequest()
		{
			return ClearIfPassed(HasPassedRulesForReRequest());
		}

		///CHECK ONLY
		public bool HasPassedRulesForFirstRequest()
		{
			return m_HasPassedAdditionalConditions && GetCompletedRuns() >= m_RunsBeforeFirstRequest;
		}

		public bool HasPassedRulesForNewVersionRequest()
		{
			int runs = GetCompletedRuns();
			int runsAtUpgrade = PlayerPrefs.GetInt(m_RunsAtVersionUpgradeKey, 0);
			if (runsAtUpgrade < 0)
			{
				runsAtUpgrade = runs;
				PlayerPrefs.SetInt(m_RunsAtVersionUpgradeKey, runsAtUpgrade);
			}

			return m_HasPassedAdditionalConditions && runs - runsAtUpgrade >= m_RunsBeforeNewVersionRequest;
		}

		public bool HasPassedRulesForReRequest()
		{
			return m_HasPassedAdditionalConditions && cMasterManager.GetInstance().m_RateMeManager.GetTimeSinceLastAsked() >= m_SecondsBeforeReRequest;
		}

		bool ClearIfPassed(bool passed)
		{
			if (passed)
				m_HasPassedAdditionalConditions = false;

			return passed;
		}

		int GetCompletedRuns()
		{
			return cMasterManager.GetInstance().m_SaveDataStats.GetNumberOfCompletedRuns();
		}
	}
}
