/*
 * Runs one dungeon set: a block of tiles that is built once, then switched on, queried and reset
 * as play moves across it. Awake turns the serialized standard tile descriptions and the special
 * tile GameObjects into tile objects. It sorts them by tile type, initialises them and measures
 * their bounding corners. It then hides the coins, collects the spike sound players and
 * deactivates the set until something else enables it. While the set is active, the position,
 * collision and bounds queries all search the one sorted tile list. Fire pits get their lifecycle
 * calls forwarded from this component, and Update also advances the cooldown that PlaySpikeSound
 * checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//=============================================================================
// Class cDungeon_Set
//=============================================================================
public class cDungeon_Set : MonoBehaviour
{
	//=============================================================================
	// Types
	//=============================================================================
	public enum eDifficulty
	{
		/// <summary>
		/// Values a set can be tagged with; a set may carry several at once in m_Difficulty, and
		/// IsDifficulty tests whether a value is among them.
		/// </summary>
		VERY_EASY = 0,
		EASY,
		MEDIUM,
		HARD,
		VERY_HARD,
		START,
		END,
		PRE_START,
		RANDOM,
		TUTORIAL_01,
		TUTORIAL_02,
		TUTORIAL_03,
		NOT_SET
	}

	/// <summary>
	/// Serialized layout of a standard tile; Awake always turns each entry into a plain
	/// cDungeon_Tile through the struct overload of GetTileFromObject.
	/// </summary>
	[Serializable]
	public struct sTileObject
	{
		public Vector3 localPosition;
		public Vector3 localScale;
		public cDungeon_Tile.eTileTypes type;
	}

	//=============================================================================
	// Variables
	//=============================================================================
	public List<eDifficulty> m_Difficulty = new List<eDifficulty>();

	/// <summary>
	/// Fire pits do not get Unity callbacks from here on their own; Awake, OnEnable and Update
	/// below call their methods by hand.
	/// </summary>
	public List<cFirePit> m_FirePits = new List<cFirePit>();

	public List<GameObject> m_AudioSpikes = new List<GameObject>();
	public float m_SpawnWeight = 1.0f;
	/// <summary>
	/// Minimum seconds between two spike sounds that actually play; with the default 0.05, a call
	/// made 0.03 s after the last played sound is ignored.
	/// </summary>
	public float m_TimeBetweenSpikeAudio = 0.05f;

	public List<cDungeon_Tile> m_Tiles = new List<cDungeon_Tile>();
	public List<GameObject> m_Coins = new List<GameObject>();

	/// <summary>
	/// GameObjects whose name selects a specialised tile class; an object whose name gives the
	/// blank type produces no tile.
	/// </summary>
	public List<GameObject> m_ExpectedSpecialTile = new List<GameObject>();
	public List<sTileObject> m_ExpectedStandardTile = new List<sTileObject>();

	/// <summary>
	/// Holds the value passed to SetStartDistance minus 5; Restart sets it back to 0.
	/// </summary>
	private int m_StartDistance = 0;

	/// <summary>
	/// Both corners are offsets from the set's transform on x and z, with y always 0, and are
	/// filled in by CalculateDimensions.
	/// </summary>
	private Vector3 m_StartCorner = Vector3.zero;
	private Vector3 m_EndCorner = Vector3.zero;

	private MeshRenderer m_GateCableRenderer = null;
	/// <summary>
	/// Grows every frame in Update and drops to zero only when a spike sound really plays.
	/// </summary>
	private float m_fTimeSinceSpikeSound = 0.0f;

	private List<cIngameSound> m_AudioSpikeSounds = new List<cIngameSound>();

	//=============================================================================
	// Functions
	//=============================================================================
	//-----------------------------------------------------------------------------
	// Name: Awake
	//-----------------------------------------------------------------------------
	void Awake()
	{
		// Runs before the tiles are built and before the set deactivates itself; the renderer
		// search skips inactive children, so it has to happen while the hierarchy is still active.
		FindGateCable();

		for (int i = 0; i < m_FirePits.Count; i++)
		{
			m_FirePits[i].Awake();
		}

		for (int i = 0; i < m_ExpectedStandardTile.Count; i++)
		{
			// The struct overload always returns a new tile, so this null check never skips a
			// standard tile.
			cDungeon_Tile dungeonTile = GetTileFromObject(m_ExpectedStandardTile[i]);
			if (dungeonTile != null)
			{
				m_Tiles.Add(dungeonTile);
			}
		}

		for (int i = 0; i < m_ExpectedSpecialTile.Count; i++)
		{
			// Returns null only for blank-type objects, and those are left out of the set.
			cDungeon_Tile dungeonTile = GetTileFromObject(m_ExpectedSpecialTile[i]);
			if (dungeonTile != null)
			{
				m_Tiles.Add(dungeonTile);
			}
		}

		// Order matters: sorting fixes which tile lookups find first, and CalculateDimensions
		// seeds its extremes from m_Tiles[0] of the sorted list.
		SortTiles();
		InitialiseTiles();
		CalculateDimensions();

		for (int i = 0; i < m_Coins.Count; i++)
		{
			// Coins start hidden; GetRandomCoin includes inactive children so it can still find
			// them.
			m_Coins[i].SetActive(false);
		}

		for (int i = 0; i < m_AudioSpikes.Count; i++)
		{
			// Looks only on the listed GameObject itself, not on its children; objects without a
			// cIngameSound are dropped.
			cIngameSound sound = m_AudioSpikes[i].GetComponent<cIngameSound>();
			if (sound != null)
			{
				m_AudioSpikeSounds.Add(sound);
			}
		}

		// Each set ends Awake inactive, so OnEnable and Update only run once something else
		// activates it.
		gameObject.SetActive(false);
	}

	//-----------------------------------------------------------------------------
	// Name: Restart
	//-----------------------------------------------------------------------------
	public void Restart()
	{
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			// Tiles are reset before deactivation, so the next enable starts from their restarted
			// state.
			m_Tiles[i].Restart();
		}

		gameObject.SetActive(false);
		m_StartDistance = 0;
	}

	//-----------------------------------------------------------------------------
	// Name: OnEnable
	//-----------------------------------------------------------------------------
	void OnEnable()
	{
		for (int i = 0; i < m_FirePits.Count; i++)
		{
			m_FirePits[i].OnEnable();
		}
	}

	//-----------------------------------------------------------------------------
	// Name: Update
	//-----------------------------------------------------------------------------
	void Update()
	{
		for (int i = 0; i < m_FirePits.Count; i++)
		{
			m_FirePits[i].Update();
		}

		m_fTimeSinceSpikeSound += Time.deltaTime;
	}

	//-----------------------------------------------------------------------------
	// Name: PlaySpikeSound
	//-----------------------------------------------------------------------------
	public void PlaySpikeSound()
	{
		// Sound players are tried in list order, and the first whose PlaySound returns true resets
		// the cooldown. If none plays, the timer keeps running, so the next call tries again
		// straight away.
		if (m_fTimeSinceSpikeSound >= m_TimeBetweenSpikeAudio)
		{
			for (int i = 0; i < m_AudioSpikeSounds.Count; i++)
			{
				if (m_AudioSpikeSounds[i].PlaySound())
				{
					m_fTimeSinceSpikeSound = 0.0f;
					break;
				}
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Name: GetStartCorner
	//-----------------------------------------------------------------------------
	public Vector3 GetStartCorner()
	{
		return m_StartCorner;
	}

	//-----------------------------------------------------------------------------
	// Name: GetStartCornerPosition
	//-----------------------------------------------------------------------------
	public Vector3 GetStartCornerPosition()
	{
		// Adds the transform position only; rotation and scale of the set are not applied to the
		// corner.
		return transform.position + m_StartCorner;
	}

	//-----------------------------------------------------------------------------
	// Name: GetEndCorner
	//-----------------------------------------------------------------------------
	public Vector3 GetEndCorner()
	{
		return m_EndCorner;
	}

	//-----------------------------------------------------------------------------
	// Name: GetEndCornerPosition
	//-----------------------------------------------------------------------------
	public Vector3 GetEndCornerPosition()
	{
		return transform.position + m_EndCorner;
	}

	//-----------------------------------------------------------------------------
	// Name: GetDimensions
	//-----------------------------------------------------------------------------
	public Vector3 GetDimensions()
	{
		// Start corner (-3.5, 0, -0.5) and end corner (3.5, 0, 9.5) give a size of (7, 0, 10).
		return m_EndCorner - m_StartCorner;
	}

	//-----------------------------------------------------------------------------
	// Name: GetPosition
	//-----------------------------------------------------------------------------
	public Vector3 GetPosition()
	{
		return transform.position;
	}

	//-----------------------------------------------------------------------------
	// Name: SetPosition
	//-----------------------------------------------------------------------------
	public void SetPosition(Vector3 Position)
	{
		transform.position = Position;
	}

	//-----------------------------------------------------------------------------
	// Name: IsWorldPositionOnSet
	//-----------------------------------------------------------------------------
	public bool IsWorldPositionOnSet(Vector3 Position)
	{
		// Builds an axis-aligned box on x and z from the corners; y is ignored. With the set at z
		// = 20 and corners from z -0.5 to 9.5, any z from 19.5 to 29.5 counts, both ends included.
		float topLeft = transform.position.x + m_StartCorner.x;
		float bottomRight = transform.position.x + m_EndCorner.x;
		float topLeftZ = transform.position.z + m_StartCorner.z;
		float bottomRightZ = transform.position.z + m_EndCorner.z;

		if (Position.x >= topLeft && Position.x <= bottomRight && Position.z >= topLeftZ && Position.z <= bottomRightZ)
		{
			return true;
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	// Name: GetTileAtWorldPosition
	//-----------------------------------------------------------------------------
	public cDungeon_Tile GetTileAtWorldPosition(Vector3 Position)
	{
		// Returns the first match in sorted order, so where tiles overlap, the one with the higher
		// tile type value wins.
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			cDungeon_Tile dungeonTile = m_Tiles[i];
			if (dungeonTile.IsWorldPositionOnTile(Position))
			{
				return dungeonTile;
			}
		}

		return null;
	}

	//-----------------------------------------------------------------------------
	// Name: IsRowScoreEnding
	//-----------------------------------------------------------------------------
	public bool IsRowScoreEnding(Vector3 Position)
	{
		// Overwrites x and samples seven points, x = -3, -2 … 3 in world space, at the caller's y
		// and z. It is true if any tile found there reports IsScoreEnding.
		Position.x = -3;

		while (Position.x <= 3)
		{
			cDungeon_Tile Tile = GetTileAtWorldPosition(Position);
			if (Tile != null && Tile.IsScoreEnding())
			{
				return true;
			}

			++Position.x;
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	// Name: GetTilesAtWorldPositionAndDimensionsInTime
	//-----------------------------------------------------------------------------
	public List<cDungeon_Tile> GetTilesAtWorldPositionAndDimensionsInTime(Vector3 Position, Vector3 Dimensions, float deltaTime)
	{
		// Caps the length of the size vector at 1. For example, (1, 0, 1) has length about 1.414
		// and becomes about (0.707, 0, 0.707), while shorter vectors pass through unchanged.
		Dimensions = Vector3.ClampMagnitude(Dimensions, 1.0f);
		List<cDungeon_Tile> tiles = new List<cDungeon_Tile>();

		for (int i = 0; i < m_Tiles.Count; i++)
		{
			cDungeon_Tile dungeonTile = m_Tiles[i];
			if(dungeonTile.WillWorldPositionAndDimensionsBeOnAfterTime(Position, Dimensions, deltaTime))
			{
				tiles.Add(dungeonTile);
			}
		}

		return tiles;
	}

	//-----------------------------------------------------------------------------
	// Name: GetTilesAtLocalPosition
	//-----------------------------------------------------------------------------
	public List<cDungeon_Tile> GetTilesAtLocalPosition(Vector3 Position, cDungeon_Tile ExcludeTile = null)
	{
		// ExcludeTile is compared by reference; with the default null, no tile is left out.
		List<cDungeon_Tile> tiles = new List<cDungeon_Tile>();
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			cDungeon_Tile dungeonTile = m_Tiles[i];
			if (dungeonTile != ExcludeTile && dungeonTile.IsLocalPositionOnTile(Position))
			{
				tiles.Add(dungeonTile);
			}
		}

		return tiles;
	}

	//-----------------------------------------------------------------------------
	// Name: OnCollision
	//-----------------------------------------------------------------------------
	public cDungeon_Tile OnCollision(GameObject CollisionObject)
	{
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			cDungeon_Tile dungeonTile = m_Tiles[i];
			// Stops at the first tile that reports handling the object, so tiles later in sorted
			// order never see that collision.
			if (dungeonTile.OnCollision(CollisionObject))
			{
				return dungeonTile;
			}
		}

		return null;
	}

	//-----------------------------------------------------------------------------
	// Name: OnContinue
	//-----------------------------------------------------------------------------
	public void OnContinue()
	{
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			m_Tiles[i].OnContinue();
		}
	}

	//-----------------------------------------------------------------------------
	// Name: SetStartDistance
	//-----------------------------------------------------------------------------
	public void SetStartDistance(int Distance)
	{
		// A distance of 20 is stored as 15.
		m_StartDistance = Distance - 5;
	}

	//-----------------------------------------------------------------------------
	// Name: CalculateDimensions
	//-----------------------------------------------------------------------------
	void CalculateDimensions()
	{
		// Needs at least one tile, because indexing an empty list throws. Element 0 seeds all four
		// extremes without its IncludeInDimensionsCalculation being checked; only the remaining
		// tiles are filtered by that flag.
		cDungeon_Tile left = m_Tiles[0];
		cDungeon_Tile right = m_Tiles[0];
		cDungeon_Tile top = m_Tiles[0];
		cDungeon_Tile bottom = m_Tiles[0];

		for (int i = 1; i < m_Tiles.Count; i++)
		{
			cDungeon_Tile Tile = m_Tiles[i];
			if (Tile.IncludeInDimensionsCalculation())
			{
				if (Tile.GetLocalPosition().x < left.GetLocalPosition().x)
				{
					left = Tile;
				}

				if(Tile.GetLocalPosition().x > right.GetLocalPosition().x)
				{
					right = Tile;
				}

				if(Tile.GetLocalPosition().z < top.GetLocalPosition().z)
				{
					top = Tile;
				}

				if(Tile.GetLocalPosition().z > bottom.GetLocalPosition().z)
				{
					bottom = Tile;
				}
			}
		}

		// Extremes are tile centres, so half of each tile's size is added outward. A rightmost
		// tile at x = 3 with width 1 gives Right = 3.5.
		float Left = left.GetLocalPosition().x - (left.GetDimensions().x / 2.0f);
		float Right = right.GetLocalPosition().x + (right.GetDimensions().x / 2.0f);
		float Top = top.GetLocalPosition().z - (top.GetDimensions().z / 2.0f);
		float Bottom = bottom.GetLocalPosition().z + (bottom.GetDimensions().z / 2.0f);

		m_StartCorner = new Vector3(Left, 0.0f, Top);
		m_EndCorner = new Vector3(Right, 0.0f, Bottom);
	}

	//-----------------------------------------------------------------------------
	// Name: GetTileFromObject
	//-----------------------------------------------------------------------------
	cDungeon_Tile GetTileFromObject(GameObject TileObject)
	{
		// The tile class is chosen only from the GameObject's name through GetTypeFromName.
		cDungeon_Tile.eTileTypes Type = cDungeon_Tile.GetTypeFromName(TileObject.name);

		switch (Type)
		{
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BLADE: return new cDungeon_BladeTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BEAR_TRAP: return new cDungeon_BearTrapTile(this, TileObject);
			// Types that break out of the switch, and any type not listed, fall through to the
			// generic tile at the end.
			case cDungeon_Tile.eTileTypes.TILE_TYPE_PILLAR: break;
			case cDungeon_Tile.eTileTypes.TILE_TYPE_STAMPING_BLOCK: break;
			case cDungeon_Tile.eTileTypes.TILE_TYPE_GATE: return new cDungeon_GateTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BRIDGE_SAFE: break;
			// Falls through, so a hazard bridge is built as the same class as broken floor.
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BRIDGE_HAZARD: 
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BROKEN_FLOOR: return new cDungeon_BrokenTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_SPIKES: return new cDungeon_SpikesTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_MOVING_PLATFORM: return new cDungeon_MovingPlatformTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_XMTS: return new cDungeon_XMTSTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_COIN: return new cDungeon_CoinTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_END: return new cDungeon_EndTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BUTTON: return new cDungeon_ButtonTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BARREL: return new cDungeon_BarrelTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_SHARK: return new cDungeon_SharkTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_CRUSHER: return new cDungeon_CrusherTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_FIRE_PIT: return new cDungeon_FirePitTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_SAW: break;
			case cDungeon_Tile.eTileTypes.TILE_TYPE_HAMMER_GROUND: return new cDungeon_HammerGroundTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_SKELETON: return new cDungeon_SkeletonTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BOULDER_TRIGGER: return new cDungeon_BoulderTriggerTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_KRAKEN: break;
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BOULDER: return new cDungeon_BoulderTile(this, TileObject);
			case cDungeon_Tile.eTileTypes.TILE_TYPE_TUTORIAL_GROUND: return new cDungeon_TutorialTile(this, TileObject);
			// The only case that returns null, which makes Awake leave the object out of m_Tiles.
			case cDungeon_Tile.eTileTypes.TILE_TYPE_BLANK: return null;
			case cDungeon_Tile.eTileTypes.TILE_TYPE_WATER:
			case cDungeon_Tile.eTileTypes.TILE_TYPE_ACID: break;
		}
		
		return new cDungeon_Tile(this, TileObject, true);
	}

	//-----------------------------------------------------------------------------
	// Name: GetTileFromObject
	//-----------------------------------------------------------------------------
	cDungeon_Tile GetTileFromObject(sTileObject tileObject)
	{
		return new cDungeon_Tile(this, tileObject);
	}
    
	//-----------------------------------------------------------------------------
	// Name: SortTiles
	//-----------------------------------------------------------------------------
	void SortTiles()
	{
		// Compares y to x, so the list ends up in descending tile type order. List.Sort is not
		// stable, so tiles of equal type may change their relative order.
		m_Tiles.Sort((x, y) => y.GetTileType().CompareTo(x.GetTileType()));
	}

	//-----------------------------------------------------------------------------
	// Name: InitialiseTiles
	//-----------------------------------------------------------------------------
	void InitialiseTiles()
	{
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			m_Tiles[i].Initialise();
		}
	}

	//-----------------------------------------------------------------------------
	// Name: DoesContainTileType
	//-----------------------------------------------------------------------------
	public bool DoesContainTileType(cDungeon_Tile.eTileTypes tileType)
	{
		for (int i = 0; i < m_Tiles.Count; i++)
		{
			if(m_Tiles[i].GetTileType() == tileType)
			{
				return true;
			}
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	// Name: GetRandomXMTS
	//-----------------------------------------------------------------------------
	public cDungeon_XMTSBehaviour GetRandomXMTS()
	{
		// Searches active children only and picks one uniformly; the upper bound of the integer
		// Random.Range is exclusive. It returns null when there are none.
		cDungeon_XMTSBehaviour[] xmtsObjects = GetComponentsInChildren<cDungeon_XMTSBehaviour>();

		if (xmtsObjects != null && xmtsObjects.Length > 0)
		{
			return xmtsObjects[UnityEngine.Random.Range(0, xmtsObjects.Length)];
		}

		return null;
	}

	//-----------------------------------------------------------------------------
	// Name: GetRandomCoin
	//-----------------------------------------------------------------------------
	public cDungeon_CoinBehaviour GetRandomCoin(List<cDungeon_CoinBehaviour> excludeCoins = null)
	{
		// Includes inactive children, since Awake deactivates coins. If every coin is excluded,
		// the result is null; an empty exclude list behaves like no exclusion.
		cDungeon_CoinBehaviour[] coins = GetComponentsInChildren<cDungeon_CoinBehaviour>(true);

		if (excludeCoins != null && coins != null && coins.Length > 0)
		{
			List<cDungeon_CoinBehaviour> CoinBehaviours = new List<cDungeon_CoinBehaviour>();

			for (int i = 0; i < coins.Length; i++)
			{
				if (!excludeCoins.Contains(coins[i]))
				{
					CoinBehaviours.Add(coins[i]);
				}
			}

			if (CoinBehaviours.Count > 0)
			{
				return CoinBehaviours[UnityEngine.Random.Range(0, CoinBehaviours.Count)];
			}
		}
		else if (coins != null && coins.Length > 0)
		{
			 return coins[UnityEngine.Random.Range(0, coins.Length)];
		}

		return null;
	}

	//-----------------------------------------------------------------------------
	// Name: IsDifficulty
	//-----------------------------------------------------------------------------
	public bool IsDifficulty(eDifficulty Difficulty)
	{
		// Plain membership test; an empty m_Difficulty returns false for every value.
		for (int i = 0; i < m_Difficulty.Count; i++)
		{
			if (m_Difficulty[i] == Difficulty)
			{
				return true;
			}
		}

		return false;
	}

	//-----------------------------------------------------------------------------
	// Name: GetGateCable
	//-----------------------------------------------------------------------------
	public MeshRenderer GetGateCable()
	{
		return m_GateCableRenderer;
	}

	//-----------------------------------------------------------------------------
	// Name: FindGateCable
	//-----------------------------------------------------------------------------
	void FindGateCable()
	{
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < renderers.Length; i++)
		{
			// Keeps the first renderer whose shared material name contains the text; if none
			// matches, the field stays null and GetGateCable returns null.
			if (renderers[i].sharedMaterial.name.Contains("Island_switchcables"))
			{
				m_GateCableRenderer = renderers[i];
				break;
			}
		}
	}
}
