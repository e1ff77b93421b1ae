/*
 * Builds the dungeon track from prefab sets. Awake sorts the current environment's set data into
 * difficulty buckets, instantiates one set per entry of the difficulty info by weighted random
 * pick, and hides them. Restart lays the sets end to end along z, activates XMTS spots and coins,
 * places the high score marker and shows only sets near the player, a window that OnPlayerLand
 * refreshes. GetInstance returns the instance set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class cDungeon_SetManager : MonoBehaviour
{
	private static cDungeon_SetManager ms_Instance;
	/// <summary>
	/// How many of the most recently built sets CanSpawnSet checks for repeats.
	/// </summary>
	public int m_SetSpawnInterval;
	public float m_StartOffset;
	/// <summary>
	/// Visible window as offsets from the player's z: x gives the minimum and y the maximum.
	/// </summary>
	public Vector2 m_VisibleRange;
	public GameObject m_HighScoreIndicatorTemplate;
	private cDungeonDifficultyInfo m_DifficultyInfo;
	private List<cDungeon_SetData> m_VeryEasySetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_EasySetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_MediumSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_HardSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_VeryHardSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_StartSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_PreStartSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_EndSetTemplates = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_Tutorial01Template = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_Tutorial02Template = new List<cDungeon_SetData>();
	private List<cDungeon_SetData> m_Tutorial03Template = new List<cDungeon_SetData>();
	public List<cDungeon_SetData> m_AztecSetData = new List<cDungeon_SetData>();
	public List<cDungeon_SetData> m_IslandSetData = new List<cDungeon_SetData>();
	public List<cDungeon_SetData> m_DeckSetData = new List<cDungeon_SetData>();
	/// <summary>
	/// All sets built in Awake, in track order; m_ActiveSets is refilled from it on each Restart.
	/// </summary>
	private List<cDungeon_Set> m_Sets = new List<cDungeon_Set>();
	private List<cDungeon_Set> m_ActiveSets = new List<cDungeon_Set>();
	private int m_SetsGenerated;
	private int m_NextSetStartDistance;
	private GameObject m_HighScoreIndicator;

	public static cDungeon_SetManager GetInstance()
	{
		return ms_Instance;
	}

	private void Awake()
	{
		ms_Instance = this;
		m_DifficultyInfo = cMasterManager.GetInstance().m_DifficultyManager.GetDungeonDifficultyInfo();
		List<cDungeon_SetData> setDataList = null;
		switch (cMasterManager.GetInstance().m_GameManager.m_DungeonEnvironment)
		{
		case eDungeonEnvironments.AZTEC:
			setDataList = m_AztecSetData;
			break;
		case eDungeonEnvironments.ISLAND:
			setDataList = m_IslandSetData;
			break;
		case eDungeonEnvironments.DECK:
			setDataList = m_DeckSetData;
			break;
		}
		for (int i = 0; i < setDataList.Count; i++)
		{
			// Data with no difficulty goes in no bucket; data with several goes in each of them.
			if (setDataList[i].m_Difficulty.Count == 0)
			{
				continue;
			}
			for (int j = 0; j < setDataList[i].m_Difficulty.Count; j++)
			{
				switch (setDataList[i].m_Difficulty[j])
				{
				case cDungeon_Set.eDifficulty.VERY_EASY:
					m_VeryEasySetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.EASY:
					m_EasySetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.MEDIUM:
					m_MediumSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.HARD:
					m_HardSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.VERY_HARD:
					m_VeryHardSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.START:
					m_StartSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.END:
					m_EndSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.PRE_START:
					m_PreStartSetTemplates.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.TUTORIAL_01:
					m_Tutorial01Template.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.TUTORIAL_02:
					m_Tutorial02Template.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.TUTORIAL_03:
					m_Tutorial03Template.Add(setDataList[i]);
					break;
				case cDungeon_Set.eDifficulty.NOT_SET:
					break;
				}
			}
		}
		// Each bucket is sorted by spawn weight, heaviest first, before any weighted pick.
		SortSets(m_VeryEasySetTemplates);
		SortSets(m_EasySetTemplates);
		SortSets(m_MediumSetTemplates);
		SortSets(m_HardSetTemplates);
		SortSets(m_VeryHardSetTemplates);
		SortSets(m_StartSetTemplates);
		SortSets(m_PreStartSetTemplates);
		SortSets(m_EndSetTemplates);
		SortSets(m_Tutorial01Template);
		SortSets(m_Tutorial02Template);
		SortSets(m_Tutorial03Template);
		// Sets are built in order so CanSpawnSet can check the ones just built; a null from
		// GetNextSet leaves the entry out.
		for (int k = 0; k < m_DifficultyInfo.m_SetDifficulties.Count; k++)
		{
			cDungeon_Set set = GetNextSet(k);
			if (set != null)
			{
				set.gameObject.SetActive(true);
				m_Sets.Add(set);
			}
		}
		for (int l = 0; l < m_Sets.Count; l++)
		{
			// The sets are still active from the loop above, which lets GetComponentsInChildren
			// find their colliders; all become triggers and each set is hidden until Restart.
			Collider[] colliders = m_Sets[l].gameObject.GetComponentsInChildren<Collider>();
			foreach (Collider collider in colliders)
			{
				collider.isTrigger = true;
			}
			m_Sets[l].gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		ms_Instance = null;
	}

	public void Restart()
	{
		for (int i = 0; i < m_ActiveSets.Count; i++)
		{
			m_ActiveSets[i].Restart();
		}
		m_ActiveSets.Clear();
		m_SetsGenerated = 0;
		m_NextSetStartDistance = 0;
		for (int j = 0; j < m_Sets.Count; j++)
		{
			cDungeon_Set set = m_Sets[m_SetsGenerated];
			if (set != null)
			{
				set.gameObject.SetActive(true);
				m_ActiveSets.Add(set);
				if (j == 0)
				{
					// The first set's z is minus its start corner z minus m_StartOffset, e.g.
					// start corner -5 and offset 2 give z 3.
					set.SetPosition(new Vector3(0f, 0f, 0f - set.GetStartCorner().z - m_StartOffset));
				}
				else
				{
					cDungeon_Set previousSet = m_ActiveSets[j - 1];
					// Each later set follows the previous one: e.g. previous at z 20 with end
					// corner z 5 and this start corner z -5 gives z 30.
					set.SetPosition(new Vector3(0f, 0f, previousSet.GetPosition().z + Mathf.Abs(previousSet.GetEndCorner().z) + Mathf.Abs(set.GetStartCorner().z)));
				}
				set.SetStartDistance(m_NextSetStartDistance);
				m_SetsGenerated++;
				// Start distances add up the sets' z lengths, each cut to an int.
				m_NextSetStartDistance += (int)set.GetDimensions().z;
			}
		}
		ShowXMTS();
		ShowCoins();
		SetupHighScoreIndicator();
		UpdateSetVisibility(cDungeon_PlayerController.GetInstance().transform.position);
	}

	public void OnPlayerLand(Vector3 Position, bool bDying)
	{
		UpdateSetVisibility(Position);
	}

	public void UpdateSetVisibility(Vector3 PlayerPosition)
	{
		// e.g. range (-10, 30) with the player at z 50 keeps sets overlapping z 40 to 80 and hides
		// the rest.
		float minZ = PlayerPosition.z + m_VisibleRange.x;
		float maxZ = PlayerPosition.z + m_VisibleRange.y;
		for (int i = 0; i < m_ActiveSets.Count; i++)
		{
			cDungeon_Set set = m_ActiveSets[i];
			Vector3 endCornerPosition = set.GetEndCornerPosition();
			if (endCornerPosition.z < minZ || set.GetStartCornerPosition().z > maxZ)
			{
				set.gameObject.SetActive(false);
			}
			else
			{
				set.gameObject.SetActive(true);
			}
		}
	}

	private void SetupHighScoreIndicator()
	{
		GameObject highScoreIndicator = cMasterManager.GetInstance().m_GameManager.m_HighScoreIndicator;
		if (highScoreIndicator != null)
		{
			highScoreIndicator.SetActive(false);
			int currentScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
			int highScore = cSaveDataComponent_Player.GetInstance().GetSaveData().GetHighScore();
			int scoreDifference = highScore - currentScore;
			// The marker shows only while the score has not passed a positive high score,
			// scoreDifference units of z ahead of the player, e.g. high score 120, score 100 and
			// player z 5 give z 25.
			if (scoreDifference >= 0 && highScore > 0)
			{
				float x = -3f;
				float z = cDungeon_PlayerController.GetInstance().transform.position.z + scoreDifference;
				Vector3 position = new Vector3(x, 0f, z);
				cDungeon_Set set = GetSetAtWorldPosition(position);
				if (set != null)
				{
					// On a set with an end tile the marker is skipped unless this row counts as
					// score ending.
					if (set.DoesContainTileType(cDungeon_Tile.eTileTypes.TILE_TYPE_END) && !set.IsRowScoreEnding(position))
					{
						return;
					}
					bool bFound = false;
					// Scans x = -3, -2, ... 2 for a spot: an empty spot is accepted, and a tile
					// may accept it and adjust the position through the ref argument; if none fits
					// the marker stays hidden.
					while (!bFound && x < 3f)
					{
						cDungeon_Tile tile = set.GetTileAtWorldPosition(position);
						if (tile != null)
						{
							if (tile.CanSpawnHighScoreIndicator(ref position))
							{
								bFound = true;
							}
						}
						else
						{
							bFound = true;
						}
						if (!bFound)
						{
							x += 1f;
							position = new Vector3(x, 0f, z);
						}
					}
					if (bFound)
					{
						highScoreIndicator.SetActive(true);
						highScoreIndicator.transform.position = position;
					}
				}
			}
		}
	}

	public cDungeon_Set GetSetAtWorldPosition(Vector3 Position)
	{
		for (int i = 0; i < m_ActiveSets.Count; i++)
		{
			cDungeon_Set set = m_ActiveSets[i];
			// The first active set claiming the position wins; null if none does.
			if (set.IsWorldPositionOnSet(Position))
			{
				return set;
			}
		}
		return null;
	}

	private List<cDungeon_SetData> GetSetList(cDungeon_Set.eDifficulty Difficulty)
	{
		switch (Difficulty)
		{
		case cDungeon_Set.eDifficulty.VERY_EASY:
			return m_VeryEasySetTemplates;
		case cDungeon_Set.eDifficulty.EASY:
			return m_EasySetTemplates;
		case cDungeon_Set.eDifficulty.MEDIUM:
			return m_MediumSetTemplates;
		case cDungeon_Set.eDifficulty.HARD:
			return m_HardSetTemplates;
		case cDungeon_Set.eDifficulty.VERY_HARD:
			return m_VeryHardSetTemplates;
		case cDungeon_Set.eDifficulty.START:
			return m_StartSetTemplates;
		case cDungeon_Set.eDifficulty.END:
			return m_EndSetTemplates;
		case cDungeon_Set.eDifficulty.PRE_START:
			return m_PreStartSetTemplates;
		case cDungeon_Set.eDifficulty.TUTORIAL_01:
			return m_Tutorial01Template;
		case cDungeon_Set.eDifficulty.TUTORIAL_02:
			return m_Tutorial02Template;
		case cDungeon_Set.eDifficulty.TUTORIAL_03:
			return m_Tutorial03Template;
		default:
			return null;
		}
	}

	private cDungeon_Set GetNextSet(int Index)
	{
		cDungeon_Set.eDifficulty difficulty = m_DifficultyInfo.m_SetDifficulties[Index];
		if (difficulty == cDungeon_Set.eDifficulty.RANDOM)
		{
			// Int Random.Range excludes its upper bound, so this picks an enum value from 0 to 3.
			difficulty = (cDungeon_Set.eDifficulty)Random.Range(0, 4);
		}
		List<cDungeon_SetData> candidates = new List<cDungeon_SetData>();
		List<cDungeon_SetData> setList = GetSetList(difficulty);
		float totalWeight = 0f;
		for (int i = 0; i < setList.Count; i++)
		{
			// Difficulties at or after START in enum order skip the repeat check; for the others,
			// data used by a recent set is dropped.
			if (difficulty >= cDungeon_Set.eDifficulty.START || CanSpawnSet(setList[i]))
			{
				candidates.Add(setList[i]);
				totalWeight += setList[i].m_SpawnWeight;
			}
		}
		if (candidates.Count > 0)
		{
			// Weighted pick: walk the cumulative weights until they reach the roll, e.g. weights
			// 5, 3, 2 and roll 6.5 pass 5 and stop at 8, picking the second. The index never
			// passes the last candidate, and the instance is parented to this manager.
			float cumulativeWeight = candidates[0].m_SpawnWeight;
			float roll = Random.Range(0f, totalWeight);
			int index = 0;
			while (cumulativeWeight < roll && index < candidates.Count - 1)
			{
				index++;
				cumulativeWeight += candidates[index].m_SpawnWeight;
			}
			GameObject template = Resources.Load(candidates[index].m_Path, typeof(GameObject)) as GameObject;
			GameObject instance = Object.Instantiate(template, transform);
			return instance.GetComponent<cDungeon_Set>();
		}
		return null;
	}

	private bool CanSpawnSet(cDungeon_SetData Set)
	{
		for (int i = 0; i < m_SetSpawnInterval; i++)
		{
			// Looks back over the last m_SetSpawnInterval sets, newest first; indices before the
			// list start are skipped.
			int setIndex = m_Sets.Count - i - 1;
			if (setIndex >= 0)
			{
				string fileName = Path.GetFileName(Set.m_Path);
				// A substring match of the data's file name against the instance name, so with
				// interval 2 a path ending in A is refused if either of the last two set names
				// contains A.
				if (m_Sets[setIndex].gameObject.name.Contains(fileName))
				{
					return false;
				}
			}
		}
		return true;
	}

	public void LogAnyMissedXMTS()
	{
		for (int i = 0; i < m_Sets.Count; i++)
		{
			cDungeon_XMTSBehaviour[] xmtsSpots = m_Sets[i].GetComponentsInChildren<cDungeon_XMTSBehaviour>();
			for (int j = 0; j < xmtsSpots.Length; j++)
			{
				if (xmtsSpots[j].IsActiveAndNotMissed())
				{
					xmtsSpots[j].SetMissed();
				}
			}
		}
	}

	public void ShowXMTS()
	{
		int amount = cMasterManager.GetInstance().m_XMTSManager.AmountOfXMTS();
		List<cDungeon_XMTSBehaviour> candidates = new List<cDungeon_XMTSBehaviour>();
		for (int i = 0; i < m_Sets.Count; i++)
		{
			// At most one random XMTS per set can be chosen.
			cDungeon_XMTSBehaviour randomXMTS = m_Sets[i].GetRandomXMTS();
			if (randomXMTS != null)
			{
				candidates.Add(randomXMTS);
			}
		}
		// The first tutorial set's XMTS, if any, is shown and uses up one of the amount.
		cDungeon_XMTSBehaviour tutorialSetXMTS = GetTutorialSetXMTS();
		if (tutorialSetXMTS != null)
		{
			tutorialSetXMTS.SetState(cDungeon_XMTSBehaviour.eState.STATE_ACTIVE);
			amount--;
		}
		for (int j = 0; j < amount; j++)
		{
			if (candidates.Count > 0)
			{
				// Picks without repeats until the amount is reached or the candidates run out.
				cDungeon_XMTSBehaviour xmts = candidates[Random.Range(0, candidates.Count)];
				candidates.Remove(xmts);
				xmts.SetState(cDungeon_XMTSBehaviour.eState.STATE_ACTIVE);
			}
		}
	}

	public void ShowCoins()
	{
		int coinSpawnAmount = cMasterManager.GetInstance().m_DifficultyManager.GetCoinSpawnAmount();
		List<cDungeon_CoinBehaviour> coins = new List<cDungeon_CoinBehaviour>();
		int coinsFound = 0;
		// Collects in rounds, one coin per set per round given the coins chosen so far, until the
		// count reaches the amount; a round may overshoot, e.g. amount 5 over 3 sets gathers 6. A
		// round that finds none ends the loop.
		while (coinsFound < coinSpawnAmount)
		{
			int foundThisPass = 0;
			for (int i = 0; i < m_Sets.Count; i++)
			{
				cDungeon_CoinBehaviour randomCoin = m_Sets[i].GetRandomCoin(coins);
				if (randomCoin != null)
				{
					coins.Add(randomCoin);
					coinsFound++;
					foundThisPass++;
				}
			}
			if (foundThisPass == 0)
			{
				break;
			}
		}
		// Then turns on up to the amount of coins, picked at random from those gathered, each at
		// most once.
		for (int j = 0; j < coinSpawnAmount; j++)
		{
			if (coins.Count > 0)
			{
				cDungeon_CoinBehaviour coin = coins[Random.Range(0, coins.Count)];
				coins.Remove(coin);
				coin.SetActive(true);
			}
		}
	}

	private cDungeon_XMTSBehaviour GetTutorialSetXMTS()
	{
		for (int i = 0; i < m_Sets.Count; i++)
		{
			// Returns the XMTS of the first tutorial set that has one among its active children,
			// else null.
			if (m_Sets[i].IsDifficulty(cDungeon_Set.eDifficulty.TUTORIAL_01) || m_Sets[i].IsDifficulty(cDungeon_Set.eDifficulty.TUTORIAL_02) || m_Sets[i].IsDifficulty(cDungeon_Set.eDifficulty.TUTORIAL_03))
			{
				cDungeon_XMTSBehaviour xmts = m_Sets[i].GetComponentInChildren<cDungeon_XMTSBehaviour>();
				if (xmts != null)
				{
					return xmts;
				}
			}
		}
		return null;
	}

	private void SortSets(List<cDungeon_SetData> sets)
	{
		// Descending by spawn weight; List.Sort is not stable, so sets of equal weight have no
		// fixed order.
		sets.Sort((cDungeon_SetData x, cDungeon_SetData y) => (x.m_SpawnWeight < y.m_SpawnWeight) ? 1 : ((x.m_SpawnWeight > y.m_SpawnWeight) ? (-1) : 0));
	}
}
