/*
 * Tracks stat-threshold achievements and keeps the unlocked ids in save data. GetSaveData loads
 * the file the first time it is used, and BeforeSave calls it so a save always has data to write.
 * UpdateAchievements compares each achievement's saved stat total, read from the passed stats
 * component, against its target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElneRex.SaveData;

/// <summary>
/// Achievements reached by lifetime stat totals: each is unlocked once its stat's saved total
/// reaches the target, checked whenever stats are committed. Unlocked ids are saved.
/// </summary>
public class cSaveDataComponent_Achievements : cSaveDataComponent
{
	[Serializable]
	public class cAchievement
	{
		public string					m_ID;
		public cSaveDataComponent_Stats.eStats	m_Stat;
		public int						m_Target;
	}

	[Serializable]
	public class cAchievementsSaveData : cSaveData
	{
		public List<string> m_Unlocked = new List<string>();
	}

	public List<cAchievement> m_Achievements = new List<cAchievement>();

	static cSaveDataComponent_Achievements ms_Instance;

	public static cSaveDataComponent_Achievements GetInstance()
	{
		if (ms_Instance == null)
		{
			// The scene search result is cached; if no such component exists the reference stays
			// null, so the search runs again on later calls.
			ms_Instance = FindObjectOfType<cSaveDataComponent_Achievements>();
		}
		return ms_Instance;
	}

	public cAchievementsSaveData GetSaveData()
	{
		if (m_SaveData == null)
		{
			m_SaveData = new cAchievementsSaveData();
			LoadFile(cSaveDataManager.GetFileName(this));
		}
		return (cAchievementsSaveData)m_SaveData;
	}

	public override void ObjectToSaveData(object obj)
	{
		// Objects of any other type, and null, are ignored and the current data is kept.
		cAchievementsSaveData data = obj as cAchievementsSaveData;
		if (data != null)
		{
			m_SaveData = data;
		}
	}

	protected override void BeforeSave()
	{
		GetSaveData();
	}

	public void UpdateAchievements(cSaveDataComponent_Stats stats)
	{
		List<string> unlocked = GetSaveData().m_Unlocked;
		for (int i = 0; i < m_Achievements.Count; ++i)
		{
			cAchievement achievement = m_Achievements[i];
			// Ids that are already unlocked are skipped, so no id is added twice. For example,
			// with a target of 100, a saved total of 100 unlocks the achievement and a total of 99
			// does not.
			if (!unlocked.Contains(achievement.m_ID) &&
				stats.GetStatAsInt(achievement.m_Stat, cSaveDataComponent_Stats.eStatType.SAVE_STAT) >= achievement.m_Target)
			{
				unlocked.Add(achievement.m_ID);
				Debug.Log("Achievement unlocked: " + achievement.m_ID);
			}
		}
	}
}
