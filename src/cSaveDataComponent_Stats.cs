using UnityEngine;
using System;
using ElneRex.SaveData;

/// <summary>
/// Run statistics in three buckets: the current run (temp), the run last committed (previous
/// temp) and the saved lifetime totals. Committing adds the temp stats to the totals, keeps them
/// as the previous run, clears them, updates the high score, run counters and achievements, and
/// saves the game.
/// </summary>
public class cSaveDataComponent_Stats : cSaveDataComponent
{
	public enum eStats
	{
		PLAYER_SCORE = 0,
		COINS_COLLECTED,
		DUNGEONS_COMPLETED,
		SAILING_COMPLETED,
		SAILING_PICKUPS_COLLECTED,
		TREASURE_MAP_PIECES_COLLECTED,
		XMTS_DUG_UP,
		PASSED_XMTS_UP,
		PURCHASE_CONTINUE,
		VIDEO_CONTINUE,
		DOUBLED_RESULTS_COINS,
		FREE_GIFTS_COLLECTED,
		TREASURE_CAVES_VISITED,
		TREASURE_CAVE_PRIZES_WON,
		TREASURE_CAVE_DUPLICATES,
		TREASURE_CAVE_VIDEOS_WATCHED,
		SAILING_DEATH_ROCK,
		SAILING_DEATH_CANNON,
		SAILING_DEATH_KRAKEN,
		SAILING_DEATH_VERTICAL_SHIP,
		SAILING_DEATH_HORIZONTAL_SHIP,
		SAILING_DEATH_DEBRIS,
		RUNS_COMPLETED,

		COUNT,
	}

	public enum eStatType
	{
		TEMP_STAT,			// The run in progress.
		PREVIOUS_TEMP_STAT,	// The run last committed.
		SAVE_STAT,			// Lifetime totals.
	}

	[Serializable]
	public class cStatsSaveData : cSaveData
	{
		public float[] m_SavedStats = new float[(int)eStats.COUNT];
	}

	static cSaveDataComponent_Stats ms_Instance;

	// Per-session buckets; only the totals are saved.
	private float[] m_TempStats = new float[(int)eStats.COUNT];
	private float[] m_PreviousTempStats = new float[(int)eStats.COUNT];

	public static cSaveDataComponent_Stats GetInstance()
	{
		if (ms_Instance == null)
		{
			ms_Instance = FindObjectOfType<cSaveDataComponent_Stats>();
		}
		return ms_Instance;
	}

	public cStatsSaveData GetSaveData()
	{
		if (m_SaveData == null)
		{
			m_SaveData = new cStatsSaveData();
			LoadFile(cSaveDataManager.GetFileName(this));
		}
		return (cStatsSaveData)m_SaveData;
	}

	public override void ObjectToSaveData(object obj)
	{
		cStatsSaveData data = obj as cStatsSaveData;
		if (data != null)
		{
			// Files written before a stat was added hold a shorter array.
			if (data.m_SavedStats.Length != (int)eStats.COUNT)
			{
				Array.Resize(ref data.m_SavedStats, (int)eStats.COUNT);
			}
			m_SaveData = data;
		}
	}

	protected override void BeforeSave()
	{
		GetSaveData();
	}

	public void IncreaseTempStat(eStats stat, float amount = 1)
	{
		m_TempStats[(int)stat] += amount;
	}

	private float GetStat(eStats stat, eStatType type)
	{
		switch (type)
		{
			case eStatType.TEMP_STAT:			return m_TempStats[(int)stat];
			case eStatType.PREVIOUS_TEMP_STAT:	return m_PreviousTempStats[(int)stat];
			default:							return GetSaveData().m_SavedStats[(int)stat];
		}
	}

	/// <summary>
	/// Truncates, so a score of 12.7 reads 12.
	/// </summary>
	public int GetStatAsInt(eStats stat, eStatType type)
	{
		return (int)GetStat(stat, type);
	}

	public int GetNumberOfCompletedRuns()
	{
		return GetStatAsInt(eStats.RUNS_COMPLETED, eStatType.SAVE_STAT);
	}

	/// <summary>
	/// Temp stats holding a score or a finished stage are a played run; a commit with only other
	/// stats (a free gift) is not.
	/// </summary>
	private bool TempStatsHoldARun()
	{
		return m_TempStats[(int)eStats.PLAYER_SCORE] > 0.0f ||
			m_TempStats[(int)eStats.DUNGEONS_COMPLETED] > 0.0f ||
			m_TempStats[(int)eStats.SAILING_COMPLETED] > 0.0f;
	}

	public void CommitStatsToSaveDataWithAchievements()
	{
		if (TempStatsHoldARun())
		{
			m_TempStats[(int)eStats.RUNS_COMPLETED] += 1.0f;

			cSaveDataComponent_Player.cPlayerSaveData playerData = cSaveDataComponent_Player.GetInstance().GetSaveData();

			int score = (int)m_TempStats[(int)eStats.PLAYER_SCORE];
			if (score > playerData.GetHighScore())
			{
				playerData.SetHighScore(score);
			}

			playerData.IncreaseGamesPlayed();
		}

		float[] saved = GetSaveData().m_SavedStats;
		for (int i = 0; i < (int)eStats.COUNT; ++i)
		{
			saved[i] += m_TempStats[i];
			m_PreviousTempStats[i] = m_TempStats[i];
			m_TempStats[i] = 0.0f;
		}

		cSaveDataComponent_Achievements achievements = cSaveDataComponent_Achievements.GetInstance();
		if (achievements != null)
		{
			achievements.UpdateAchievements(this);
		}

		cSaveDataManager.GetInstance().SaveGame();
	}
}
