using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Difficulty and stage progression of a run. Dungeon and sailing stages each climb their own index
/// into the difficulty table (the last level repeats); a finished stage shows its stage-complete
/// state, then the run moves on: another dungeon, or sailing once three map pieces are held, and
/// the treasure cave after sailing.
/// </summary>
public class cDifficultyManager : MonoBehaviour
{
	public enum eLevelType
	{
		Dungeon,
		Sailing,
	}

	/// <summary>
	/// One entry per difficulty, easiest first.
	/// </summary>
	public List<cDifficultyLevel>	m_DifficultyLevels = new List<cDifficultyLevel>();

	/// <summary>
	/// The course of the first dungeon while the dungeon tutorial is not complete (tutorial sets).
	/// </summary>
	public cDungeonDifficultyInfo	m_TutorialDungeonDifficulty = new cDungeonDifficultyInfo();

	private int[]					m_Difficulty = new int[2];

	private void Awake()
	{
		cMasterManager.GetInstance().m_DifficultyManager = this;
	}

	/// <summary>
	/// Sailing while a voyage is out, otherwise dungeon.
	/// </summary>
	public eLevelType GetCurrentLevelType()
	{
		return cSailing_Manager.GetInstance() != null ? eLevelType.Sailing : eLevelType.Dungeon;
	}

	public int GetDifficulty(eLevelType type)
	{
		return m_Difficulty[(int)type];
	}

	private cDifficultyLevel GetLevel(eLevelType type)
	{
		return m_DifficultyLevels[Mathf.Min(m_Difficulty[(int)type], m_DifficultyLevels.Count - 1)];
	}

	public cDungeonDifficultyInfo GetDungeonDifficultyInfo()
	{
		if (m_Difficulty[(int)eLevelType.Dungeon] == 0 && m_TutorialDungeonDifficulty.m_SetDifficulties.Count > 0 &&
			!cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON))
		{
			return m_TutorialDungeonDifficulty;
		}
		return GetLevel(eLevelType.Dungeon).m_DungeonDifficulty;
	}

	public cSailingDifficultyInfo GetSailingDifficultyInfo()
	{
		return GetLevel(eLevelType.Sailing).m_SailingDifficulty;
	}

	public float GetSailingLevelTime()
	{
		return GetSailingDifficultyInfo().m_LevelTime;
	}

	public float GetSailingPlayerSpeed()
	{
		return GetSailingDifficultyInfo().m_PlayerSpeed;
	}

	public int GetSailingPickUpsToSpawn()
	{
		return GetSailingDifficultyInfo().m_PickUpCount;
	}

	public float GetSailingObstacleSpeedModifier()
	{
		return GetSailingDifficultyInfo().m_ObstacleSpeedModfier;
	}

	public int GetCoinSpawnAmount()
	{
		return GetDungeonDifficultyInfo().m_CoinSpawnAmount;
	}

	/// <summary>
	/// Picks the end-chest reward by the level's weighted chances and writes its amount. Map pieces
	/// are left out once the player holds three.
	/// </summary>
	public eDungeonReward GetDungeonReward(ref int amount, int maps)
	{
		cDungeonReward reward = GetDungeonDifficultyInfo().m_Reward;
		float mapChance = maps < 3 ? reward.m_MapFragmentsChance : 0.0f;

		float roll = Random.Range(0.0f, reward.m_CoinsChance + reward.m_ScoreChance + mapChance);
		if (mapChance > 0.0f && roll >= reward.m_CoinsChance + reward.m_ScoreChance)
		{
			amount = reward.GetMapFragments(maps);
			return eDungeonReward.MAP_FRAGMENTS;
		}
		if (reward.m_ScoreChance > 0.0f && roll >= reward.m_CoinsChance)
		{
			amount = reward.GetScore();
			return eDungeonReward.SCORE;
		}
		amount = reward.GetCoins();
		return eDungeonReward.COINS;
	}

	/// <summary>
	/// First call, as a stage ends: raise that stage type's difficulty and show its stage-complete
	/// state. Second call, from that page's continue button: move the run on.
	/// </summary>
	public void StageComplete()
	{
		cGameManager gameManager = cMasterManager.GetInstance().m_GameManager;
		switch (gameManager.m_State)
		{
			case cGameManager.eState.DUNGEON_STAGE_COMPLETE:
			{
				if (cTapesDisplay.GetLockerKeysCollected() >= 3)
				{
					gameManager.TransitionToState(cGameManager.eState.PLAYING_SAILING);
				}
				else
				{
					GoToNextStage();
				}
				break;
			}
			case cGameManager.eState.SAILING_STAGE_COMPLETE:
			{
				gameManager.TransitionToState(cGameManager.eState.TREASURE_CAVE);
				break;
			}
			default:
			{
				eLevelType type = GetCurrentLevelType();
				m_Difficulty[(int)type]++;
				gameManager.StartState(type == eLevelType.Dungeon ? cGameManager.eState.DUNGEON_STAGE_COMPLETE : cGameManager.eState.SAILING_STAGE_COMPLETE);
				break;
			}
		}
	}

	/// <summary>
	/// The next dungeon of the run (after a dungeon without three map pieces, or after the cave).
	/// </summary>
	public void GoToNextStage()
	{
		cMasterManager.GetInstance().m_GameManager.TransitionToState(cGameManager.eState.PLAYING_DUNGEON);
	}

	/// <summary>
	/// Back to the first level of both stage types; the run flag is set to bRunActive (false when the
	/// run ended).
	/// </summary>
	public void ResetDifficulty(bool bRunActive)
	{
		m_Difficulty[(int)eLevelType.Dungeon] = 0;
		m_Difficulty[(int)eLevelType.Sailing] = 0;

		cMasterManager.GetInstance().m_GameManager.SetRunActive(bRunActive);
	}
}
