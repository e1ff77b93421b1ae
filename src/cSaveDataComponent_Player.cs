using UnityEngine;
using System;
using System.Collections.Generic;
using ElneRex.SaveData;

/// <summary>
/// The player's profile: settings, equipped character and set, high score, tutorials done,
/// free-gift timing and the treasure-cave and lifetime-spades counters.
/// </summary>
public class cSaveDataComponent_Player : cSaveDataComponent
{
	public enum ePlayerSettings
	{
		PLAYER_HAS_DISBLED_AUDIO = 0,
		PLAYER_HAS_DISBLED_SFX,
		PLAYER_HAS_ENABLED_REPLAYKIT,
		PLAYER_HAS_RECEIVED_INITIAL_SPADES,

		COUNT,
	}

	[Serializable]
	public class cPlayerSaveData : cSaveData
	{
		public bool[]		m_Settings = new bool[(int)ePlayerSettings.COUNT];
		public int			m_HighScore = 0;
		public List<int>	m_CompletedTutorials = new List<int>();

		public string		m_EquippedCharacterSoomlaID = string.Empty;
		public cCharacterManager.eCharacterSets m_EquippedSet = cCharacterManager.eCharacterSets.DEFAULT;

		// Free gift: start of the current wait in Unix seconds (-1 = no gift yet) and the index
		// of the last wait interval used (-1 = none).
		public int			m_FreeGiftStartTime = -1;
		public int			m_LastFreeGiftIndex = -1;
		public int			m_FreeGiftsReceived = 0;

		public int			m_GamesPlayedSinceTreasureCave = 0;
		public int			m_TreasureCaveDuplicates = 0;
		public int			m_TreasureCaveLosses = 0;
		public int			m_LifeTimeSpadesGameCount = 0;

		public bool GetPlayerSetting(ePlayerSettings setting)
		{
			return m_Settings[(int)setting];
		}

		public void SetPlayerSetting(ePlayerSettings setting, bool value)
		{
			m_Settings[(int)setting] = value;
		}

		public int GetHighScore()
		{
			return m_HighScore;
		}

		public void SetHighScore(int score)
		{
			m_HighScore = score;
		}

		public string GetEquippedCharacter()
		{
			return m_EquippedCharacterSoomlaID;
		}

		public void SetEquippedCharacter(string soomlaID)
		{
			m_EquippedCharacterSoomlaID = soomlaID;
		}

		public cCharacterManager.eCharacterSets GetEquippedSet()
		{
			return m_EquippedSet;
		}

		public void SetEquippedSet(cCharacterManager.eCharacterSets set)
		{
			m_EquippedSet = set;
		}

		public bool GetHasCompletedTutorial(int tutorialIndex)
		{
			return m_CompletedTutorials.Contains(tutorialIndex);
		}

		public void SetHasCompletedTutorial(int tutorialIndex, bool bCompleted)
		{
			m_CompletedTutorials.Remove(tutorialIndex);
			if (bCompleted)
			{
				m_CompletedTutorials.Add(tutorialIndex);
			}
		}

		public void GetLastFreeGiftData(out int startTimeSec, out int secondsElapsed, out int lastIndexGiven)
		{
			startTimeSec = m_FreeGiftStartTime;
			secondsElapsed = m_FreeGiftStartTime < 0 ? 0 : GetTimeNow() - m_FreeGiftStartTime;
			lastIndexGiven = m_LastFreeGiftIndex;
		}

		/// <summary>
		/// Starts the next wait from now.
		/// </summary>
		public void SetLastFreeGiftData(int lastIndexGiven)
		{
			m_LastFreeGiftIndex = lastIndexGiven;
			m_FreeGiftStartTime = GetTimeNow();
		}

		public void IncreaseFreeGiftRecieved()
		{
			++m_FreeGiftsReceived;
		}

		public int GetFreeGiftRecievedCount()
		{
			return m_FreeGiftsReceived;
		}

		/// <summary>
		/// Multiplier on the remaining wait: completed sets take their percentage off, so 10% and
		/// 15% give 0.75.
		/// </summary>
		public float GetFreeGiftTimerReduction()
		{
			int percent = cMasterManager.GetInstance().m_FreeGiftManager.GetTotalFreeGiftReduction();
			return Mathf.Clamp(1.0f - percent / 100.0f, 0.0f, 1.0f);
		}

		/// <summary>
		/// A finished run counts toward the next treasure cave and the lifetime-spades offer.
		/// </summary>
		public void IncreaseGamesPlayed()
		{
			++m_GamesPlayedSinceTreasureCave;
			++m_LifeTimeSpadesGameCount;
		}

		public int GetGamesPlayedSinceTreasureCave()
		{
			return m_GamesPlayedSinceTreasureCave;
		}

		public void ResetGamesPlayedSinceTreasureCave()
		{
			m_GamesPlayedSinceTreasureCave = 0;
		}

		public int GetTreasureCaveDuplicates()
		{
			return m_TreasureCaveDuplicates;
		}

		public void IncreaseTreasureCaveDuplicates()
		{
			++m_TreasureCaveDuplicates;
		}

		public void ResetTreasureCaveDuplicates()
		{
			m_TreasureCaveDuplicates = 0;
		}

		public int GetTreasureCaveLosses()
		{
			return m_TreasureCaveLosses;
		}

		public void IncreaseTreasureCaveLosses()
		{
			++m_TreasureCaveLosses;
		}

		public void ResetTreasureCaveLosses()
		{
			m_TreasureCaveLosses = 0;
		}

		public int GetLifeTimeSpadesGameCount()
		{
			return m_LifeTimeSpadesGameCount;
		}

		public void SetLifetimeSpadesGameCount(int count)
		{
			m_LifeTimeSpadesGameCount = count;
		}

		public void ResetLifeTimeSpadesGameCount()
		{
			m_LifeTimeSpadesGameCount = 0;
		}

		private static int GetTimeNow()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}

	static cSaveDataComponent_Player ms_Instance;

	public static cSaveDataComponent_Player GetInstance()
	{
		if (ms_Instance == null)
		{
			ms_Instance = FindObjectOfType<cSaveDataComponent_Player>();
		}
		return ms_Instance;
	}

	/// <summary>
	/// Loads the file on first use when the manager has not loaded it yet; defaults otherwise.
	/// </summary>
	public cPlayerSaveData GetSaveData()
	{
		if (m_SaveData == null)
		{
			m_SaveData = new cPlayerSaveData();
			LoadFile(cSaveDataManager.GetFileName(this));
		}
		return (cPlayerSaveData)m_SaveData;
	}

	public override void ObjectToSaveData(object obj)
	{
		cPlayerSaveData data = obj as cPlayerSaveData;
		if (data != null)
		{
			// Files written before a setting was added hold a shorter array.
			if (data.m_Settings.Length != (int)ePlayerSettings.COUNT)
			{
				Array.Resize(ref data.m_Settings, (int)ePlayerSettings.COUNT);
			}
			m_SaveData = data;
		}
	}

	protected override void BeforeSave()
	{
		GetSaveData();
	}
}
