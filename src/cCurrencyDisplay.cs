/*
 * Shows the player's coin or spade balance as an on-screen counter and animates its changes. Each
 * instance registers itself with cMasterManager by currency type and listens for Soomla currency
 * balance events. A gain is held back in m_nDelayedValue while collectable particles fly.
 * ReleaseDelayedItems then moves it into the shown count in shares, while a loss counts down
 * straight away. Callers set the reason and particle endpoints with PrepareForCurrencyChange
 * before changing the balance through GiveCurrency, so a gain handled afterwards uses that
 * reason's particle preset. Update tweens the number along m_ChangeCurve and fires delayed
 * refreshes.
 */
using UnityEngine;
using TMPro;

using Soomla;
using Soomla.Store;
using UnityEngine.Scripting;

public class cCurrencyDisplay : MonoBehaviour, IAwake
{
	/// <summary>
	/// Picks which cMasterManager slot the instance fills and which Soomla item ID it follows.
	/// SPADES also has its particle rotations zeroed in DoAnimation.
	/// </summary>
	public enum eCurrencyType {COINS, SPADES};

	/// <summary>
	/// Why a balance changed: GiveCurrency sends the member's name as the store reason string, and
	/// DoAnimation picks a particle preset by it.
	/// </summary>
	public enum eReason
	{
		NONE,
		INGAME_COIN_HIT,
		FREE_COIN_VIDEO_AD,
		ITEM_PURCHASED,
		FREE_GIFT_REWARD,
		RATE_GAME_REWARD,
		DEV_CHEAT,
		XMTS_REWARD,
		END_OF_DUNGEON_REWARD,
		XMTS_PURCHASED,
		DUPLICATE_CHARACTER,
		RESULTS_COINS_DOUBLED,
		COUNT
	}

	[Header("Currency Type")]
	public eCurrencyType			m_CurrencyType;

	[Header("UI Elements")]
	public TextMeshProUGUI			m_ValueText;

	/// <summary>
	/// Particle start and end points in UI space; PrepareForCurrencyChange moves them onto
	/// converted world positions only when asked to.
	/// </summary>
	public RectTransform			m_SpawnerTransform;
	public RectTransform			m_TargetRectTransform;

	/// <summary>
	/// Set by PrepareForCurrencyChange and read by every later gain arriving through
	/// OnCurrencyChanged, until the next Prepare call replaces it.
	/// </summary>
	eReason							m_CurrentReason;

	[Header("Change animation")]
	public AnimationCurve			m_ChangeCurve;

	float							m_fTimer;		// Timer for value change.
	int								m_nActualValue = 0;	// Actual value to be shown when everything's ready.
	int								m_nPreviousValue = 0;// Previous value, used to know where from the change goes to.
	float							m_fAnimValue = 0;	// Value in the middle of the change.
	bool 							m_bIsChanging;	// Flag to say if we're in middle of changing.

	/// <summary>
	/// This amount is already in the store balance but not yet on screen. RefreshDisplayCount
	/// subtracts it, and ReleaseDelayedItems or OnDisable fold it back in.
	/// </summary>
	int								m_nDelayedValue = 0; // Used by currency collecting for particles

	/// <summary>
	/// Filled in OnAwake from m_CurrencyType; it is the key for event filtering, store gifts, takes
	/// and balance reads.
	/// </summary>
	string							m_CurrencySoomlaID;

	public Vector2 					m_fExplosionMinMaxDistance;

	[Space]
	public cCollectableUiObjectAnimation	m_CollectableAnim;

	[SerializeField]
	cDisplayItemSpin				m_DisplayItemSpin;

	/// <summary>
	/// Seconds left before a one-off RefreshDisplayCount; Update only counts it down while it is
	/// above zero.
	/// </summary>
	float							m_fRefreshDelayTimer = 0f;

	/// <summary>
	/// Pitches for the collect sound, built once in OnAwake.
	/// </summary>
	cShuffleBag<float>				m_AddPitchBag;

	public	Animation				m_PulseAnim;

	/// <summary>
	/// Length in seconds of every SetValue tween, whatever the size of the change.
	/// </summary>
	public 	float				m_fChangeTime = 0.3f;

	/// <summary>
	/// DoAnimation sets this to -4128 on every call, so the inspector value only holds until the
	/// first animation.
	/// </summary>
	public float 					m_StartingZPos = -1000.0f;
	// ONLY USE IN THE INSPECTOR.
	[HideInInspector]
	public Vector2					m_CurrentExplosionMinDistance = new Vector2(-0.4f, -0.6f);

	[HideInInspector]
	public Vector2					m_CurrentExplosionMaxDistance = new Vector2(0.4f, 0.6f);

	[HideInInspector]
	public Vector2					m_CurrentExplosionDistance = new Vector2(2f, 2f);

	[HideInInspector]
	public Vector3					m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);

	[HideInInspector]
	public Vector3					m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);

	[HideInInspector]
	public float					m_fExplosionLength = 1f;

	[HideInInspector]
	public float					m_fParticleScaleMultiplier = 1.0f;

	public float					m_fHomingDuration = 0.45f;

	//-------------------------------------------------------------------------
	public void OnAwake()
	{
		// Registers as the master manager's coin or spade display; a later instance of the same
		// type replaces it in that slot.
		if( m_CurrencyType == eCurrencyType.COINS )
		{
			cMasterManager.GetInstance().m_CoinDisplay = this;
		}
		else if( m_CurrencyType == eCurrencyType.SPADES )
		{
			cMasterManager.GetInstance().m_SpadeDisplay = this;
		}

		if( m_AddPitchBag == null )
		{
			m_AddPitchBag = new cShuffleBag<float>();
			// Steps of 0.015 from 1.95 give seven pitches, 1.95 through 2.04; 2.055 fails the
			// bound.
			for( float i = 1.95f; i <= 2.050f; i += 0.015f)
			{
				m_AddPitchBag.Add(i);
			}
		}

		if( m_CurrencyType == eCurrencyType.COINS )
		{
			m_CurrencySoomlaID = "currency_coins";
		}
		else if( m_CurrencyType == eCurrencyType.SPADES )
		{
			m_CurrencySoomlaID = "currency_spades";
		}
		
		// Unsubscribed only in OnDestroy, so a disabled display keeps receiving balance events.
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyChanged;
	}

	//-------------------------------------------------------------------------
	private void OnDestroy()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyChanged;
	}
	
	//-------------------------------------------------------------------------
	private void OnEnable()
	{
		// Drops any half-finished tween and resyncs the text from the store balance, leaving out
		// whatever is still flying as particles.
		m_bIsChanging = false;
		m_fTimer = 0;

		RefreshDisplayCount();
	}
	
	//-------------------------------------------------------------------------
	void OnDisable()
	{
		// Make sure the particle count is what the display shows.
		m_nActualValue += m_nDelayedValue;
		m_nDelayedValue = 0;
		// The delayed amount was folded in just above, so clearing the particles loses no value.
		m_CollectableAnim.ResetAll();
	}

	//-------------------------------------------------------------------------
	private void Update()
	{
		if( m_bIsChanging )
		{
			// Example: change time 0.3 and 0.15 s left gives scalar 0.5; from 100 to 150 with a
			// linear curve the text reads 125.
			m_fTimer = Mathf.Max( 0, m_fTimer - Time.deltaTime );
			float scalar = 1 - m_fTimer/m_fChangeTime;
			float val = m_ChangeCurve.Evaluate( scalar );

			// Set value according to curve.
			m_fAnimValue = Mathf.Lerp( m_nPreviousValue, m_nActualValue, val );

			// Show.
			m_ValueText.SetText("{0}", Mathf.FloorToInt(m_fAnimValue));

			// The timer is clamped at zero, so the last tween frame uses the curve's value at
			// exactly 1.
			if( scalar >= 1.0f )
			{
				m_bIsChanging = false;
			}
		}

		// Update delayed refreshes.
		if( m_fRefreshDelayTimer > 0.0f )
		{
			// A delay of zero or below never fires, since the outer check needs a positive timer.
			m_fRefreshDelayTimer -= Time.deltaTime;
			if( m_fRefreshDelayTimer <= 0.0f )
			{
				RefreshDisplayCount();
			}
		}
	}

	//-------------------------------------------------------------------------
	// Callback function when soomla currency balance changes (purchases).
	//-------------------------------------------------------------------------
	private void OnCurrencyChanged( VirtualCurrency vc, int balance, int amountAdded )
	{		
		// Events for the other currency are ignored here.
		if( vc.ItemId == m_CurrencySoomlaID )
		{
			bool firstCurrencyRefreshOnAccount = false;

			// Increase en masse if the player has never seen this balance before.
			if( !cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_RECEIVED_INITIAL_SPADES ) )
			{
				firstCurrencyRefreshOnAccount = true;
			}

			if( firstCurrencyRefreshOnAccount )
			{
				SetInstantly( balance );
			}
			// Otherwise, adding an item.
			else if( amountAdded > 0 )
			{
				// The gain becomes delayed and animated, using the reason stored by the last
				// PrepareForCurrencyChange.
				Collect( m_CurrentReason, amountAdded );
			}
			// Taking an item.
			else if( amountAdded < 0 )
			{
				// An amountAdded of zero falls through every branch and changes nothing.
				RemoveItemsForPurchase( amountAdded );
			}
		}
	}
	
	//-------------------------------------------------------------------------
	// If the new value is different from the current one : Start a change to
	// reach the new value.
	//-------------------------------------------------------------------------
	public void SetValue( int newValue )
	{
		// Clamp value.
		newValue = Mathf.Max( 0, newValue );

		// Only update if we really need to.
		if( newValue != m_nActualValue )
		{
			// Don't set previous value to current animation value if we were already animatng a total counter
			// Otherwise we will get weird logs when adding/removing
			m_nPreviousValue = !m_bIsChanging ? m_nActualValue : Mathf.FloorToInt( m_fAnimValue );
			// Example: a tween from 100 toward 150 showing 120 is retargeted to 130; it restarts
			// from 120, so the digits never jump back to 100.
			m_nActualValue = newValue;
			m_bIsChanging = true;
			// Any retarget restarts the full m_fChangeTime.
			m_fTimer = m_fChangeTime;
		}
	}

	//-------------------------------------------------------------------------
	public void SetInstantly(int amount)
	{
		// Not clamped and does not stop a running tween; while m_bIsChanging is set, Update keeps
		// overwriting this text with the lerp toward the new m_nActualValue.
		m_nActualValue = amount;
		m_ValueText.SetText("{0}", m_nActualValue);
	}


	//-------------------------------------------------------------------------
	public void AddItem(int nAmount = 1, bool bInstantly = false )
	{
		// Builds on m_nActualValue, which may be a tween target rather than the number on screen,
		// so quick adds stack: adding 10 and then 5 targets 15 more.
		int nNewValue = m_nActualValue + nAmount;

		// Add the item instantly for one coin.
		if( nAmount == 1 || bInstantly == true )
		{
			SetInstantly(nNewValue);
		}
		// Add item slowly with a animation change if more than one coin.
		else
		{
			SetValue(nNewValue);
		}

		// 3D SPIN.
		// Add it to the pile to show it has gotten more.
		if( nAmount != 0 )
		{
			// A zero amount, such as the share ReleaseDelayedItems passes when particles outnumber
			// the delayed amount, leaves the value and the spin alone.
			m_DisplayItemSpin.Spin();
		}
	}

	//-------------------------------------------------------------------------
	public void PlaySound()
	{
		if( m_CurrencyType == eCurrencyType.COINS )
		{
			// Each collect draws the next pitch from m_AddPitchBag, so repeated pickups vary
			// slightly.
			cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.COLLECT_COIN, null, true, true, m_AddPitchBag.GetNext() );
		}
		else if( m_CurrencyType == eCurrencyType.SPADES )
		{
			cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.COLLECT_COIN, null, true, true, m_AddPitchBag.GetNext() );
		}
	}

	//-------------------------------------------------------------------------
	void RemoveItemsForPurchase(int nAmount)
	{
		if (nAmount != 0)
		{
			// OnCurrencyChanged passes the negative amountAdded, so this sum lowers the value; any
			// amount other than 1 goes through SetValue and its clamp at zero.
			int nNewValue = m_nActualValue + nAmount;

			// Add the item instantly for one coin.
			if (nAmount == 1)
			{
				SetInstantly(nNewValue);
			}
			// Add item slowly with a animation change if more than one coin.
			else
			{
				SetValue(nNewValue);
			}

			// 3D SPIN.
			m_DisplayItemSpin.Spin();
		}
	}

	//-------------------------------------------------------------------------
	private Vector3 GetRectTransformPosFromWorldPos(Transform holder)
	{
		// Get world position of transform and convert to viewport coordinate.
		Vector3 screenPoint = Vector3.zero;
		// The dungeon camera takes priority; without it, the sailing camera projects the world
		// point.
		if (cDungeon_Camera.GetInstance() != null)
		{
			screenPoint = cDungeon_Camera.GetInstance().m_Camera.WorldToScreenPoint(holder.position);
		}
		else
		{
			screenPoint = cSailing_CameraManager.GetInstance().m_Camera.WorldToScreenPoint(holder.position);
		}
		// Screen pixels become the UI camera's 0 to 1 viewport, then are scaled to the canvas
		// reference resolution.
		Vector3 position = cMasterManager.GetInstance().m_CameraManager.m_UICamera.ScreenToViewportPoint(screenPoint);

		// Get canvas locally.
		Vector2 localCanvas = cMasterManager.GetInstance().m_UIManager.m_ReferenceResolution;

		// Calculat ethe aspect ratio according to the reference resolution and the screen resolution;
		float fAspect = localCanvas.y / localCanvas.x;
		float fScreen = (float)Screen.height / Screen.width;

		position.x = position.x * localCanvas.x;
		// Example: reference 1080x1920 gives fAspect about 1.778; on a 1170x2532 screen fScreen is
		// about 2.164, so viewport x 0.5 becomes 540 times 0.82, about 444, and y 0.5 becomes 960.
		position.x = position.x * (fAspect / fScreen);
		position.y = position.y * localCanvas.y;
		position.z = 0.0f;

		return position;
	}

	//-------------------------------------------------------------------------
	public void PrepareForCurrencyChange(eReason reason, Transform worldTransformStart = null, bool startFromWorld = false, Transform worldTransformEnd = null, bool endInWorld = false)
	{
		if (startFromWorld)
		{
			// Only the start or end flagged as world-based is converted; the other rect keeps its
			// previous anchored position.
			m_SpawnerTransform.anchoredPosition3D = GetRectTransformPosFromWorldPos(worldTransformStart);
		}
		if (endInWorld)
		{
			m_TargetRectTransform.anchoredPosition3D = GetRectTransformPosFromWorldPos(worldTransformEnd);
		}

		if (m_CurrencyType == eCurrencyType.COINS)
		{
			// Goes through the display registered for this type, normally this instance. A
			// non-world endpoint passes the given transform, null by default, straight through.
			cMasterManager.GetInstance().m_CoinDisplay.m_CollectableAnim.SetTargetTransforms( startFromWorld ? m_SpawnerTransform : worldTransformStart, endInWorld ? m_TargetRectTransform : worldTransformEnd );
		}
		else if (m_CurrencyType == eCurrencyType.SPADES)
		{
			cMasterManager.GetInstance().m_SpadeDisplay.m_CollectableAnim.SetTargetTransforms( startFromWorld ? m_SpawnerTransform : worldTransformStart, endInWorld ? m_TargetRectTransform : worldTransformEnd );
		}
		
		// Must be called before the balance changes, or the particles use the previous reason.
		m_CurrentReason = reason;
	}

	//-------------------------------------------------------------------------
	public void GiveCurrency(eReason reason, int amount)
	{
		// Positive amounts are given and negative ones taken, with the sign left as is; zero does
		// nothing. GiveCurrency does not touch the counter itself, which changes only when
		// OnCurrencyChanged handles the balance event.
		if( amount > 0f )
		{
			cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( m_CurrencySoomlaID, amount, reason.ToString(), false );
		}
		else if( amount < 0 )
		{
			cMasterManager.GetInstance().m_StoreManager.TakeItem( m_CurrencySoomlaID, amount, reason.ToString() );
		}
	}

	//-------------------------------------------------------------------------
	void Collect(eReason reason, int nAmount = 1)
	{
		// Add delayed adding.
		m_nDelayedValue += nAmount;

		// Play the animation.
		DoAnimation(reason, nAmount);
	}
	
	//-------------------------------------------------------------------------
	// Do a particles animation that adapts to the circumstance.
	//-------------------------------------------------------------------------
	public void DoAnimation(eReason reason, int nAmount)
	{
		// Each preset below also sets m_fHomingDuration and both rotations, so no values carry
		// over from the last reason except m_CurrentExplosionDistance.
		m_StartingZPos = -4128.0f;

		switch (reason)
		{
			case eReason.END_OF_DUNGEON_REWARD:
				SetParticleExplosionLength(0.25f);
				SetMinExplosionDistance( -0.4f, -0.6f );
				SetMaxExplosionDistance( 0.4f, 0.6f );
				SetParticleScaleMultipler(0.5f);
				m_fHomingDuration = 0.45f;
				m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);
				m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);
				break;

			case eReason.INGAME_COIN_HIT:
				// A coin hit barely explodes: zero spread and a 0.01 s burst, so particles home
				// almost at once.
				SetParticleExplosionLength(0.01f);
				SetMinExplosionDistance( 0f, 0f );
				SetMaxExplosionDistance( 0f, 0f );
				SetParticleScaleMultipler(0.8f);
				m_fHomingDuration = 0.45f;
				m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);
				m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);
				break;		

			case eReason.ITEM_PURCHASED:
				SetParticleExplosionLength(0.25f);
				SetMinExplosionDistance( -0.4f, -0.6f );
				SetMaxExplosionDistance( 0.4f, 0.6f );
				SetParticleScaleMultipler(1f);
				m_fHomingDuration = 1f;
				m_CurrentExplosionRotation = new Vector3(0f, 360f, 0f);
				m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);
				break;

			case eReason.XMTS_PURCHASED:
				SetParticleScaleMultipler(1f);
				SetParticleExplosionLength(0.25f);
				SetMinExplosionDistance( 0f, 0f );
				SetMaxExplosionDistance( 0f, 0f );
				m_fHomingDuration = 1f;
				m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);
				m_CurrentHomingRotation = new Vector3(0f, 0f, 0f);
				// XMTS_PURCHASED plays the shovel sound only for spades, in addition to the
				// particles.
				if( m_CurrencyType == eCurrencyType.SPADES )
				{
					cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.SHOVEL_DEPLOY );
				}
				break;

			case eReason.FREE_GIFT_REWARD:
				SetParticleExplosionLength(0.75f);
				SetParticleScaleMultipler(1f);
				SetMinExplosionDistance( -0.5f, 0.5f );
				SetMaxExplosionDistance( 0.5f, 1f );
				m_fHomingDuration = 0.45f;
				// Only this case and the default set the explosion distance; the other named cases
				// reuse whatever was last set.
				m_CurrentExplosionDistance = new Vector2(1f, 3f);
				m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);
				m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);
				break;

			default:	
				SetParticleExplosionLength(0.25f);
				SetParticleScaleMultipler(1f);
				SetMinExplosionDistance( -0.4f, -0.6f );
				SetMaxExplosionDistance( 0.4f, 0.6f );
				m_fHomingDuration = 0.45f;
				m_CurrentExplosionDistance = new Vector2(2f, 2f);
				m_CurrentExplosionRotation = new Vector3(0f, 360f, 0f);
				m_CurrentHomingRotation = new Vector3(360f, 360f, 360f);
				break;
		}

		// Spades never rotate, whatever the preset chose.
		if( m_CurrencyType == eCurrencyType.SPADES )
		{
			m_CurrentExplosionRotation = new Vector3(0f, 0f, 0f);
			m_CurrentHomingRotation = new Vector3(0f, 0f, 0f);
		}

		// The particle count is capped at ten whatever the amount, so a gain of 250 flies as 10
		// particles.
		m_CollectableAnim.PlayAnimation( Mathf.Clamp( nAmount, 0, 10 ) );
	}

	//-------------------------------------------------------------------------
	// Release delayed things
	//-------------------------------------------------------------------------
	public void ReleaseDelayedItems()
	{
		// Example: 100 delayed with 4 particles active releases 25 and leaves 75. With 3 delayed
		// and 5 particles, the share is 0 and nothing moves until one particle or fewer remains.
		if( m_nDelayedValue != 0 )
		{
			int activeParticleCount = m_CollectableAnim.GetActiveParticleCount();
			if( activeParticleCount > 1 )
			{
				int amountEach = m_nDelayedValue/activeParticleCount;
				AddItem( amountEach );
				m_nDelayedValue -= amountEach;
			}
			else
			{
				// With one particle or none left, the whole remainder lands at once, so the count
				// ends exactly on the balance.
				AddItem( m_nDelayedValue );
				m_nDelayedValue = 0;
			}
		}
	}

	//-------------------------------------------------------------------------
	public int GetActualValue()
	{
		return m_nActualValue;
	}

	//-------------------------------------------------------------------------
	public void RefreshDisplayCount()
	{
		// Example: a balance of 500 with 40 still flying shows 460. This bypasses the tween and
		// does not clear m_bIsChanging.
		m_nActualValue  = cMasterManager.GetInstance().m_StoreManager.GetItemBalance(m_CurrencySoomlaID);
		m_nActualValue -= m_nDelayedValue;
		m_ValueText.SetText("{0}", m_nActualValue);
	}

	//-------------------------------------------------------------------------
	public void RefreshDisplayCountAfterDelay( float fDelay )
	{
		// A new call restarts the countdown instead of queuing a second refresh.
		m_fRefreshDelayTimer = fDelay;
	}

	//-------------------------------------------------------------------------
	public void SetMinExplosionDistance( float x = -0.4f, float y = -0.6f ) 
	{
		m_CurrentExplosionMinDistance.x = x;
		m_CurrentExplosionMinDistance.y = y;
	}

	//-------------------------------------------------------------------------
	public void SetMaxExplosionDistance( float x = 0.4f, float y = 0.6f ) 
	{
		m_CurrentExplosionMaxDistance.x = x;
		m_CurrentExplosionMaxDistance.y = y;
	}
	//-------------------------------------------------------------------------
	public void SetParticleScaleMultipler( float scale = 1f ) 
	{
		m_fParticleScaleMultiplier = scale;
	}
	//-------------------------------------------------------------------------
	public void SetParticleExplosionLength( float length = 0.25f ) 
	{
		m_fExplosionLength = length;
	}

	//-------------------------------------------------------------------------
	public void Pulse()
	{
		// Without a pulse animation assigned this is a no-op.
		if( m_PulseAnim != null )
		{
			m_PulseAnim.Play();
		}
	}
	
	//-------------------------------------------------------------------------
	// Use in dungeon to know when the display is finished animating and can complete the dungeon.
	//-------------------------------------------------------------------------
	public bool AreParticlesActive()
	{
		if( m_CollectableAnim != null )
		{
			int activeParticleCount = m_CollectableAnim.GetActiveParticleCount();
			return activeParticleCount > 0;
		}

		// With no collectable animation assigned, nothing is reported as flying.
		return false;
	}
}
