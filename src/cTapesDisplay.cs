/*
 * Shows how many map pieces the player holds, zero to three, as icons, and flies a 3D piece to
 * each newly earned icon. The count is the store balance of "currency_maps". The static helpers
 * change that balance, capping increases at three and never taking below zero. A Soomla balance
 * event for the maps item calls Refresh, which either sets the icons directly or, on an increase,
 * spawns per-piece flights starting where SetSpawnStartPos last pointed. Update moves each flying
 * piece through an explode phase and a homing phase, then turns on its icon and plays its effect.
 */
using UnityEngine;
using System.Linq;
using Soomla.Store;

/// <summary>
/// Flight state for one piece: SpawnMapMovement fills its positions, scales and zeroed timers, and
/// cTapesDisplay.Update advances them.
/// </summary>
[System.Serializable]
public class cMapPieceObject
{
	public GameObject				m_Object;
	
	// Explosion variables
	[HideInInspector]
	public Vector3					m_StartPos;
	[HideInInspector]
	public float					m_fExplodingTimer = 0f;
	[HideInInspector]
	public Vector3					m_ExplodePos;

	// Homing variables
	[HideInInspector]
	public Vector3					m_EndPos;
	[HideInInspector]
	public float					m_fHomingTimer = 0f;

	[HideInInspector]
	public Vector3					m_StartScale;
	
	[HideInInspector]
	public Vector3					m_EndScale;

	// Explosion-to-homing state.
	public cTapesDisplay.eMapState		m_State = cTapesDisplay.eMapState.NONE;
}

public class cTapesDisplay : MonoBehaviour 
{
	/// <summary>
	/// Picks the timing, height and scale preset applied by SetAwardType.
	/// </summary>
	public enum eAwardType
	{
		FREE_GIFT,
		XMTS,
		DUNGEON
	}

	/// <summary>
	/// A piece moves NONE, EXPLODE, HOMING, then back to NONE when it reaches its icon.
	/// </summary>
	public enum eMapState
	{
		NONE,
		EXPLODE,
		HOMING
	}

	/// <summary>
	/// Indexed by piece number: icon i is shown when the count exceeds i, and any piece index that
	/// gets spawned must exist in both arrays.
	/// </summary>
	public GameObject[]  	m_Icons;
	public ParticleSystem[] m_Effects;

	public RectTransform 	m_mapTransform;
	public AnimationCurve	m_ExplodeScaleCurve;
	public AnimationCurve 	m_HomingPositionCurve;
	public AnimationCurve 	m_HomingScaleCurve;

	private Vector3			m_StartScale;

	private Vector3			m_EndScale;

	private Vector3			m_StartingPos;

	private eAwardType		m_AwardType;

	private int				m_CurrentAmount;

	/// <summary>
	/// One slot per possible piece; a slot whose object is active is mid-flight and cannot be
	/// respawned.
	/// </summary>
	public cMapPieceObject[] m_3DMaps = new cMapPieceObject[ 3 ];
	/// <summary>
	/// Every frame of a flight forces the piece's local z to this value; SetAwardType resets it per
	/// award type.
	/// </summary>
	public float			m_3DZPos = -1000f;

	/// <summary>
	/// SetAwardType rewrites these three before every flight.
	/// </summary>
	private float			m_fExplodeLength = 0.5f;
	private float			m_fHomingLength = 1f;
	private float 			m_fExplodeHeight = 100f;

	private void Awake()
	{
		// Lets other code reach this display through cMasterManager.
		cMasterManager.GetInstance().m_MapDisplay = this;
	}

	//-------------------------------------------------------------------------
	void OnEnable()
	{
		// Listens only while enabled. The Refresh(false) call syncs the icons to the balance
		// without flying anything.
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		Refresh( false );
	}

	//-------------------------------------------------------------------------
	void OnDisable()
	{
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
	}

	//-------------------------------------------------------------------------
	private void Update()
	{
		// Iterate through and update all 3D map movements.
		for( int i = 0; i < m_3DMaps.Length; ++i )
		{
			// Only check when active.
			if( m_3DMaps[ i ].m_Object.activeSelf )
			{
				// Handle different states.
				switch( m_3DMaps[ i ].m_State )
				{
					case eMapState.EXPLODE:
						// Min clamps the timer to exactly m_fExplodeLength, which is what lets the
						// equality check below end the phase.
						m_3DMaps[ i ].m_fExplodingTimer = Mathf.Min( m_fExplodeLength, m_3DMaps[ i ].m_fExplodingTimer += Time.deltaTime );

						// The piece grows from zero to its start scale while moving from the spawn
						// point up to the raised explode position, both on the same curve.
						m_3DMaps[ i ].m_Object.transform.localScale = Vector3.Lerp( Vector3.zero, m_3DMaps[ i ].m_StartScale, m_ExplodeScaleCurve.Evaluate( m_3DMaps[ i ].m_fExplodingTimer / m_fExplodeLength ) );
						m_3DMaps[ i ].m_Object.transform.position = Vector3.Lerp( m_3DMaps[ i ].m_ExplodePos, m_3DMaps[ i ].m_StartPos, m_ExplodeScaleCurve.Evaluate( m_3DMaps[ i ].m_fExplodingTimer / m_fExplodeLength ) );
						{
							// Only local z is overridden after the world-space lerp, keeping the
							// piece at the preset depth.
							Vector3 newPos = m_3DMaps[ i ].m_Object.transform.localPosition;
							newPos.z = m_3DZPos;
							m_3DMaps[ i ].m_Object.transform.localPosition = newPos;
						}

						if( m_3DMaps[ i ].m_fExplodingTimer == m_fExplodeLength )
						{
							// The homing timer was zeroed at spawn, so homing begins from StartPos
							// on the next frame.
							m_3DMaps[ i ].m_State = eMapState.HOMING;
						}
					break;

					case eMapState.HOMING:
						// Clamped the same way, so the end-of-homing equality check fires exactly
						// once.
						m_3DMaps[ i ].m_fHomingTimer = Mathf.Min( m_fHomingLength, m_3DMaps[ i ].m_fHomingTimer += Time.deltaTime );

						// Flies from the top of the explosion to the icon's position captured at
						// spawn, shrinking from start to end scale.
						m_3DMaps[ i ].m_Object.transform.position = Vector3.Lerp( m_3DMaps[ i ].m_StartPos, m_3DMaps[ i ].m_EndPos, m_HomingPositionCurve.Evaluate( m_3DMaps[ i ].m_fHomingTimer / m_fHomingLength ) );
						{
							Vector3 newPos = m_3DMaps[ i ].m_Object.transform.localPosition;
							newPos.z = m_3DZPos;
							m_3DMaps[ i ].m_Object.transform.localPosition = newPos;
						}

						m_3DMaps[ i ].m_Object.transform.localScale = Vector3.Lerp( m_3DMaps[ i ].m_StartScale, m_3DMaps[ i ].m_EndScale, m_HomingScaleCurve.Evaluate( m_3DMaps[ i ].m_fHomingTimer / m_fHomingLength ) );

						// End of homing
						if( m_3DMaps[ i ].m_fHomingTimer == m_fHomingLength )
						{
							// Play sound.
							cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.PICKUP_COLLECT, 0f, false, true, 1f );

							// Fade in the item over the icon.
							ShowEffect( i );

							// Disable 3D map.
							m_3DMaps[ i ].m_Object.SetActive( false );

							// Update state.
							m_3DMaps[ i ].m_State = eMapState.NONE;
						}	
					break;
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	// Menu global currency update.
	//-------------------------------------------------------------------------
	void onCurrencyBalanceChanged( VirtualCurrency vc, int balance, int amountAdded )
	{
		// Exchange current string ID with the soomla ItemID number as enum
		cGlobalData.eSoomlaID itemSoomlaID = cGlobalData.eSoomlaID.NOT_SET;
		// Only the maps item matters below; other currencies fall through without a refresh.
		cGlobalData.StringToSoomlaID.TryGetValue( vc.ItemId, out itemSoomlaID );

		// Certain item changed, update dable visually.
		if( itemSoomlaID == cGlobalData.eSoomlaID.MAPS_CURRENCY_ITEM_ID )
		{
			// Only gains fly pieces; a drop still refreshes, and Refresh then sets the icons
			// directly.
			Refresh( amountAdded > 0 );
		}
	}

	//-------------------------------------------------------------------------
	public void Refresh( bool showEffect = true )
	{
		// m_CurrentAmount starts at 0, so the first Refresh compares the balance against zero.
		int OldAmount = m_CurrentAmount;
	
		if( cMasterManager.GetInstance() != null )
		{
			// Without a master manager the count stays as it was, and only the icons are reset
			// below.
			m_CurrentAmount = GetLockerKeysCollected();
		}
		
		// If different, show the change (only if the player needs to see the change)
		if( OldAmount != m_CurrentAmount && showEffect != false )
		{
			int start = 0;
			int end = 0;

			// Decrease: nothing flies; the icons just update.
			if( OldAmount > m_CurrentAmount )
			{
				// On a drop, start equals end so no flight spawns; the icons are simply set to the
				// new count.
				start = m_CurrentAmount;
				end = m_CurrentAmount;
				
				// Update all icons.
				for( int nIconCount = 0; nIconCount < m_Icons.Length; nIconCount++ )
				{
					m_Icons[nIconCount].SetActive( (m_CurrentAmount > nIconCount) );
				}
			}
			// Increase.
			else
			{
				// Example: going from 1 to 3 spawns pieces 1 and 2. Their icons stay in their
				// current state until each flight ends and ShowEffect turns them on.
				start = OldAmount;
				end = m_CurrentAmount;
			}

			// Balances above three still spawn at most pieces up to index 2.
			start = Mathf.Min( start, 3 );
			end = Mathf.Min( end, 3 );

			for( int i = start; i < end; ++i )
			{
				// SpawnMapMovement skips a slot already in flight.
				SpawnMapMovement( i );
			}
		}
		else
		{
			// Update all icons.
			for( int nIconCount = 0; nIconCount < m_Icons.Length; nIconCount++ )
			{
				// Example: a count of 2 shows icons 0 and 1 and hides the rest.
				m_Icons[nIconCount].SetActive( (m_CurrentAmount > nIconCount) );
			}
		}
	}


	//-------------------------------------------------------------------------
	public void ShowEffect( int key )
	{
		// Called at the end of homing; Play(true) also plays the effect's child particle systems.
		m_Icons[key].SetActive( true );
		m_Effects[key].Play( true );
	}


	//-------------------------------------------------------------------------
	public int IconActiveCount()
	{
		// Counts icons by their own active flag, so an icon whose piece is still flying counts as
		// inactive.
		int total = m_Icons.Length;
		int count = 0;

		for( int i = 0; i < total; ++i )
		{
			if( m_Icons[i].activeSelf )
			{
				++count;
			}
		}

		return count;
	}

	//-------------------------------------------------------------------------
	public int IconInactiveCount() 
	{
		return m_Icons.Length - IconActiveCount();
	}
	

	//-------------------------------------------------------------------------
	/*
	 * Static function for ease of code access.
	 */
	//-------------------------------------------------------------------------
	public static int GetLockerKeysCollected()
	{
		// Reads the store balance directly, independent of any display instance.
		return cMasterManager.GetInstance().m_StoreManager.GetItemBalance( "currency_maps" );
	}
	
	//-------------------------------------------------------------------------
	/*
	 * Static function for ease of code access.
	 */
	//-------------------------------------------------------------------------
	public static void IncreaseLockerKeysCollected( string reason, int nAmount = 1, bool bSilent = false )
	{
		int amount = cMasterManager.GetInstance().m_StoreManager.GetItemBalance( "currency_maps" );
		
		// Example: a balance of 2 with a request of 5 gives min(5, 1) = 1. A balance of 3 or more
		// leaves nothing allowed, so nothing is given and the stat is unchanged.
		int amountAllowed = 3 - amount;

		nAmount = Mathf.Min( nAmount, amountAllowed );

		// Don't allow to go above maximum.
		nAmount = Mathf.Clamp( nAmount, 0, 3 );
		
		if( amount < 3 && nAmount > 0 )
		{
			// Add a key.
			cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( "currency_maps", nAmount, reason, bSilent );

			// Increase locker keys found stat.
			cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.TREASURE_MAP_PIECES_COLLECTED, nAmount);
		}
	}
	
	//-------------------------------------------------------------------------
	/*
	 * Static function for ease of code access.
	 */
	//-------------------------------------------------------------------------
	public static void DecreaseLockerKeysCollected(string reason, int nAmount = 1, bool bSilent = false)
	{
		int amount = cMasterManager.GetInstance().m_StoreManager.GetItemBalance( "currency_maps" );

		// No more than the balance is taken, so it never goes below zero.
		if (amount > 0)
		{
			// Example: a balance of 2 and a request of 5 takes 2; a balance of zero or less takes
			// nothing.
			cMasterManager.GetInstance().m_StoreManager.TakeItem( "currency_maps", Mathf.Min( nAmount, amount ), reason );
		}
	}
	
	//-------------------------------------------------------------------------
	/*
	 * Static function for ease of code access.
	 */
	//-------------------------------------------------------------------------
	public static void ResetLockerKeysCollected(string reason, bool bSilent = false)
	{
		int amount = cMasterManager.GetInstance().m_StoreManager.GetItemBalance( "currency_maps" );

		if (amount > 0)
		{
			// A positive balance is taken in full, and a negative one is topped up by its size, so
			// both reach zero.
			cMasterManager.GetInstance().m_StoreManager.TakeItem( "currency_maps", amount, reason );
		}
		// If the balance is negative.
		else if( amount < 0 )
		{
			cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( "currency_maps", Mathf.Abs(amount), reason, bSilent );
		}
	}
	

	//-------------------------------------------------------------------------
	/*
	 * Static function for ease of code access.
	 */
	//-------------------------------------------------------------------------
	public static void SetLockerKeysCollected( string reason, int nNewAmount, bool bSilent = false )
	{
		// Don't allow to go above maximum.
		nNewAmount = Mathf.Clamp( nNewAmount, 0, 3 );

		// The target is clamped to 0..3 first. Example: balance 1, target 5 becomes 3, so 2 are
		// given; balance 3, target 1 takes 2.
		int currentAmount = cMasterManager.GetInstance().m_StoreManager.GetItemBalance( "currency_maps" );

		// If higher, increase operation.
		if (nNewAmount > currentAmount)
		{
			int amount = nNewAmount - currentAmount;
			cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( "currency_maps", amount, reason, bSilent );
		}
		// If lower, decrease operation.
		else if (nNewAmount < currentAmount)
		{
			int amount = currentAmount - nNewAmount;
			cMasterManager.GetInstance().m_StoreManager.TakeItem( "currency_maps", amount, reason );
		}
	}

	//-------------------------------------------------------------------------
	public void SpawnMapMovement( int index )
	{
		// Indices outside 0..2 or a piece already flying are ignored, so a repeat spawn does not
		// restart a flight.
		if( index < 0 || index >= 3 || m_3DMaps[ index ].m_Object.activeSelf )
		{
			return;
		}

		// Explosion time.
		m_3DMaps[ index ].m_ExplodePos = m_StartingPos;
		// The piece is placed at the spawn point to find the raised position relative to it, then
		// moved back.
		m_3DMaps[ index ].m_Object.transform.position = m_3DMaps[ index ].m_ExplodePos;

		// Create explosion distance.
		Vector3 pos = m_3DMaps[ index ].m_Object.transform.localPosition;
		// m_fExplodeHeight is in local units, so the raised point follows the piece's parent
		// scaling.
		pos.y += m_fExplodeHeight;

		// Start at the icon position.
		m_3DMaps[ index ].m_Object.transform.localPosition = pos;
		// StartPos is the top of the explosion and the start of homing, stored in world space.
		m_3DMaps[ index ].m_StartPos = m_3DMaps[ index ].m_Object.transform.position;

		// Move back to the starting position.
		m_3DMaps[ index ].m_Object.transform.position = m_3DMaps[ index ].m_ExplodePos;

		// Homing time.
		m_3DMaps[ index ].m_EndPos = m_Icons[ index ].transform.position;
		// Both timers are zeroed so Update starts the explode phase from its first frame.
		m_3DMaps[ index ].m_fHomingTimer = 0f;
		m_3DMaps[ index ].m_fExplodingTimer = 0f;

		m_3DMaps[ index ].m_StartScale = m_StartScale;
		m_3DMaps[ index ].m_EndScale = m_EndScale;
		// Scale starts at zero so the explode curve grows it into view.
		m_3DMaps[ index ].m_Object.transform.localScale = Vector3.zero;

		// Show it.
		m_3DMaps[ index ].m_Object.SetActive( true );
		// EXPLODE is set after activation; Update only advances active pieces.
		m_3DMaps[ index ].m_State = eMapState.EXPLODE;
	}

	//-------------------------------------------------------------------------
	public void SetSpawnStartPos( Transform pos, bool fromWorld, eAwardType awardType )
	{
		// A world transform is projected into m_mapTransform's canvas space, and that rect's world
		// position becomes the start. Otherwise the transform's own world position is used as is.
		if( fromWorld )
		{
			m_mapTransform.anchoredPosition3D = GetRectTransformPosFromWorldPos( pos );
			m_StartingPos = m_mapTransform.position;
		}
		else
		{
			m_StartingPos = pos.position;
		}

		// Every spawn-point change also resets the timing preset, so award type and start point
		// always go together.
		SetAwardType( awardType );
	}

	//-------------------------------------------------------------------------
	private Vector3 GetRectTransformPosFromWorldPos( Transform holder )
	{
		// Get world position of transform and convert to viewport coordinate.
		Vector3 screenPoint = Vector3.zero;
		// Uses the dungeon camera when present, otherwise the sailing camera. The result is scaled
		// to the reference resolution with x corrected by reference aspect over screen aspect.
		if (cDungeon_Camera.GetInstance() != null)
		{
			screenPoint = cDungeon_Camera.GetInstance().m_Camera.WorldToScreenPoint(holder.position);
		}
		else
		{
			screenPoint = cSailing_CameraManager.GetInstance().m_Camera.WorldToScreenPoint(holder.position);
		}
		Vector3 position = cMasterManager.GetInstance().m_CameraManager.m_UICamera.ScreenToViewportPoint(screenPoint);

		// Get canvas locally.
		Vector2 localCanvas = cMasterManager.GetInstance().m_UIManager.m_ReferenceResolution;

		// Calculat ethe aspect ratio according to the reference resolution and the screen resolution;
		float fAspect = localCanvas.y / localCanvas.x;
		float fScreen = (float)Screen.height / Screen.width;

		position.x = position.x * localCanvas.x;
		position.x = position.x * (fAspect / fScreen);
		position.y = position.y * localCanvas.y;
		position.z = 0.0f;
		
		return position;
	}

	//-------------------------------------------------------------------------
	private void SetAwardType( eAwardType type )
	{
		m_AwardType = type;

		// Pieces start at 1.5 times size and shrink to 1 unless a case raises the start.
		float start = 1.5f;
		float end = 1f;

		// Default;
		m_3DZPos = -1000f;
		// These defaults are restored first, so a preset never leaks into the next award type.
		m_fHomingLength = 1f;
		m_fExplodeLength = 0.5f;
		m_fExplodeHeight = 150f;

		switch( m_AwardType )
		{
			// Example: DUNGEON homes in 0.5 s from scale 2, explodes for 0.5 s and rises 150
			// units.
			case eAwardType.DUNGEON:
				m_fHomingLength = 0.5f;
				start = 2f; 
				break;

			case eAwardType.FREE_GIFT:
				// FREE_GIFT starts at scale 3, rises 550 units and explodes for 1 s.
				start = 3f; 
				m_fExplodeHeight = 550f;
				// Only this case changes m_3DZPos; the default above sets it back for other award types.
				m_3DZPos = -4128f;
				m_fExplodeLength = 1f;
				break;
			
			case eAwardType.XMTS:
				m_fExplodeHeight = 200f;
				break;
		}

		// Explosion time.
		m_StartScale = new Vector3( start, start, start );
		
		m_EndScale = new Vector3( end, end, end );
	}
}
