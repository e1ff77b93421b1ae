/*
 * Pools obstacles per type at startup and, while active, spawns them in rows as the player moves
 * forward. Awake makes m_MaxAmount copies of each prefab for every type and tags each copy with
 * its prefab index. SetUpSpawning loads a shuffle bag of types and a per-row spawn rate from the
 * sailing difficulty info. Update adds one row for every m_RowDistance the player travels and
 * places obstacles in lanes that no recent pickup has blocked. SpawnedPickup blocks a lane and
 * clears obstacles near the spawn line in it, and TriggerResurrection passes a Z threshold ahead
 * of the player to every pooled obstacle.
 */
using System.Collections.Generic;
using UnityEngine;

public class cSailing_ObstacleManager : MonoBehaviour {

	public enum eObstacleType
	{
		ROCK,
		CANNONBALL,
		KRAKEN,
		VERTICAL_SHIP,
		HORIZONTAL_SHIP,
		DEBRIS,
		COUNT
	};

	private static cSailing_ObstacleManager m_Instance;

	/// <summary>
	/// Z offset ahead of the player where obstacles appear, read from the sea manager in Awake.
	/// </summary>
	private float m_SpawnZPos;

	public float m_fResurrectionDistance = 5.0f;

	public float m_RowDistance = 3.0f;

	/// <summary>
	/// Fractional accumulator: m_SpawnPerRow is added each row, the whole part is spawned and the
	/// remainder is kept, so 0.5 per row spawns 0, 1, 0, 1 across rows.
	/// </summary>
	private float m_SpawnPerRow = 1.0f;
	private float m_SpawnAmount;

	private bool m_bActive;
	/// <summary>
	/// Player distance at which the next row is due, advanced by m_RowDistance each row.
	/// </summary>
	private float m_CurrentDistance;

	private bool m_bTutorialSpawningActive = false;

	cShuffleBag<eObstacleType> m_ObstacleChoices = new cShuffleBag<eObstacleType>();

	[HideInInspector]
	public cObstacleInfo[] m_ObstacleInfos = new cObstacleInfo[(int)eObstacleType.COUNT];

	List<cSailing_Obstacle>[] m_AllObstacles = new List<cSailing_Obstacle>[(int)eObstacleType.COUNT];

	/// <summary>
	/// Per-lane count of rows still blocked for spawning, set to 3 by SpawnedPickup and counted
	/// down after each row.
	/// </summary>
	int[] m_LanesToIgnore = new int[(int)cSailing_SeaManager.eLane.COUNT];

	// Use this for initialization
	void Awake()
	{
		if (m_Instance != null)
		{
			DestroyImmediate(this.gameObject);
			return;
		}
		else
		{
			m_Instance = this;
		}

		for (int i = 0; i < m_AllObstacles.Length; ++i)
		{
			m_AllObstacles[i] = new List<cSailing_Obstacle>();

			for (int j = 0; j < m_ObstacleInfos[i].m_Prefabs.Length; ++j)
			{
				for (int k = 0; k < m_ObstacleInfos[i].m_MaxAmount; ++k)
				{
					GameObject newObj = Instantiate(m_ObstacleInfos[i].m_Prefabs[j]);
					cSailing_Obstacle newObstacle = newObj.GetComponent<cSailing_Obstacle>();

					newObstacle.transform.SetParent(transform);
					// Activating once and then deactivating runs the object's activation callbacks
					// now; inactive means free for SpawnAnObstacle to take.
					newObstacle.gameObject.SetActive(true);
					newObstacle.gameObject.SetActive(false);
					
					// The pool is filled in prefab order, so the last element of each list carries
					// the highest prefab index.
					newObstacle.SetTypeIndex(j);
					
					m_AllObstacles[i].Add(newObstacle);
				}
			}
		}

		SetUpSpawning();

		for (int i = 0; i < m_LanesToIgnore.Length; ++i)
		{
			m_LanesToIgnore[i] = 0;
		}

		m_SpawnZPos = cSailing_SeaManager.GetInstance().m_SpawnThingsZPos;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public static cSailing_ObstacleManager GetInstance()
	{
		return m_Instance;
	}

	// Update is called once per frame
	void Update()
	{
		if (m_bActive)
		{
			// Only one row is handled per frame, even if the player has passed several row
			// distances.
			if (m_CurrentDistance > (int)cSailing_PlayerManager.GetInstance().m_fCurrentDistance)
			{
				return;
			}

			// An empty bag stops spawning without advancing m_CurrentDistance.
			if (m_ObstacleChoices.GetNumberOfElements() <= 0)
			{
				return;
			}

			m_CurrentDistance += m_RowDistance;
			m_SpawnAmount += m_SpawnPerRow;

			// With 1.5 per row, the first row spawns 1 and keeps 0.5, and the next spawns 2 and
			// keeps 0.
			int amount = (int)m_SpawnAmount;

			m_SpawnAmount -= amount;

			if (amount > 0)
			{
				// Generate the set of lanes we can spawn in
				int[] availableLanes = new int[(int)cSailing_SeaManager.eLane.COUNT];

				int availableIndex = 0;
				for (int j = 0; j < (int)cSailing_SeaManager.eLane.COUNT; ++j)
				{
					if (m_LanesToIgnore[j] <= 0)
					{
						availableLanes[availableIndex] = j;
						++availableIndex;
					}
				}

				for (int i = 0; i < amount; ++i)
				{
					// In the sailing tutorial the first spawn is a kraken in the middle lane, and
					// spawning then stays off until StartSpawning runs again.
					if (m_bTutorialSpawningActive)
					{
						SpawnAnObstacle(cSailing_SeaManager.eLane.MIDDLE, cSailing_ObstacleManager.eObstacleType.KRAKEN);
						m_bTutorialSpawningActive = false;
						StopSpawning();
					}
					else
					{
						cSailing_SeaManager.eLane randomLane = (cSailing_SeaManager.eLane)availableLanes[Random.Range(0, availableIndex)];
						SpawnAnObstacle(randomLane, m_ObstacleChoices.GetNext());
					}
				}
			}

			// Counting down after each row makes a lane set to 3 get skipped for three rows and
			// become available on the fourth.
			for (int i = 0; i < (int)cSailing_SeaManager.eLane.COUNT; ++i)
			{
				if (m_LanesToIgnore[i] > 0)
				{
					--m_LanesToIgnore[i];
				}
			}
		}
	}

	void SetUpSpawning()
	{
		// Runs only from Awake, so the spawn mix and rate stay fixed for this manager's lifetime.
		cSailingDifficultyInfo sailingDifficultyInfo = cMasterManager.GetInstance().m_DifficultyManager.GetSailingDifficultyInfo();

		for (int i = 0; i < sailingDifficultyInfo.m_ObstacleChances.Length; ++i)
		{
			m_ObstacleChoices.Add((eObstacleType)i, sailingDifficultyInfo.m_ObstacleChances[i]);
		}

		m_SpawnPerRow = sailingDifficultyInfo.m_ObstaclesSpawnPerRow;
		m_CurrentDistance = 0;
	}

	public void StartSpawning()
	{
		m_bActive = true;

		// Starts counting rows from the player's present distance, so no catch-up rows are spawned
		// for distance already travelled.
		m_CurrentDistance = cSailing_PlayerManager.GetInstance().m_fCurrentDistance;

		m_bTutorialSpawningActive = cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING);
	}

	public void StopSpawning()
	{
		m_bActive = false;
	}

	public bool IsSpawning()
	{
		return m_bActive;
	}

	public void TriggerResurrection()
	{
		float deactiveAfterZ = cSailing_PlayerManager.GetInstance().GetZPosition() + m_fResurrectionDistance;
		
		for (int i = 0; i < m_AllObstacles.Length; ++i)
		{
			for (int j = 0; j < m_AllObstacles[i].Count; ++j)
			{
				m_AllObstacles[i][j].ResurrectionDeactivation(deactiveAfterZ);
			}
		}
	}

	void SpawnAnObstacle(cSailing_SeaManager.eLane lane, eObstacleType type)
	{
		cSailing_Obstacle spawnObstacle = null;

		// With three prefabs for a type, maxIndex is 2 and the variant is drawn from 0 to 2.
		int maxIndex = m_AllObstacles[(int)type][m_AllObstacles[(int)type].Count - 1].GetTypeIndex();

		int randomObstacleIndex = Random.Range(0, maxIndex + 1);

		int i = 0;
		for (i = 0; i < m_AllObstacles[(int)type].Count; ++i)
		{
			if (m_AllObstacles[(int)type][i].GetTypeIndex() == randomObstacleIndex)
			{
				if (m_AllObstacles[(int)type][i].gameObject.activeSelf == false)
				{
					spawnObstacle = m_AllObstacles[(int)type][i];
					break;
				}
			}
		}

		// If every copy of the chosen variant is active, nothing spawns and no other variant is
		// tried.
		if (spawnObstacle == null)
		{
			return;
		}

		// X is the lane's offset from the middle lane times the lane spacing, so one lane right of
		// middle gives 1.875 with the default spacing.
		var setUpPos = new Vector3(cSailing_PlayerManager.GetInstance().m_fDistanceBetweenLanes * ((int)lane - (int)cSailing_SeaManager.eLane.MIDDLE), 0.0f, cSailing_PlayerManager.GetInstance().GetZPosition() + m_SpawnZPos);

		spawnObstacle.transform.localPosition = setUpPos;

		spawnObstacle.m_SpawnedLane = lane;

		spawnObstacle.gameObject.SetActive(true);
	}

	public void SpawnedPickup(cSailing_SeaManager.eLane lane)
	{
		m_LanesToIgnore[(int)lane] = 3;
	
		for (int i = 0; i < m_AllObstacles.Length; ++i)
		{
			if (i != (int)cSailing_ObstacleManager.eObstacleType.CANNONBALL)
			{
				for (int j = 0; j < m_AllObstacles[i].Count; ++j)
				{
					if (m_AllObstacles[i][j].isActiveAndEnabled)
					{
						if (m_AllObstacles[i][j].m_SpawnedLane == lane)
						{
							// Only obstacles within 1.5 units behind the spawn line or beyond it
							// are removed.
							if (m_AllObstacles[i][j].transform.localPosition.z > cSailing_PlayerManager.GetInstance().GetZPosition() + m_SpawnZPos - 1.5f)
							{
								m_AllObstacles[i][j].Deactivate();
							}
						}
					}
				}
			}
		}
	}
}
