/*
 * Runs the free gift screen as a state machine. On enable it builds a fresh ship and places a
 * reused chest on it. It then waits for the UI transition and a tap on the chest before asking
 * cFreeGiftManager to choose a gift without granting it. Once the opening animation is half done,
 * the prize is granted through the matching display, its text is shown and collection is recorded.
 * The exit step then sets an Accept or SecondChance button trigger, and AdvertSeen can double the
 * reward and replay the final prize states.
 */
using UnityEngine;
using I2.Loc;
using FullInspector;
using System.Text;
using TMPro;

public class cFreeGiftScreen : MonoBehaviour
{
	public Animator m_ButtonAnimator;
	public TextMeshProUGUI m_RewardText;

	public GameObject m_ShipParentObject;
	public GameObject m_ChestPrefab;
	public GameObject m_DriftwoodChestHolder;
	public GameObject m_ChestButton;

	/// <summary>
	/// Update polls this value every frame, and SetState runs the entry actions for each new value.
	/// </summary>
	private eState m_State;
	private cFreeGiftChest m_FreeGiftChest;
	private cSailingShip m_SailingShip;
	private GameObject m_Chest;
	private Animator m_ChestAnimator;
	private GameObject m_Ship;
	[HideInInspector]
	public int m_NumItemsToGive;
	[HideInInspector]
	public eRewardType m_RewardType;
	/// <summary>
	/// Set once the advert reward is taken. It stops collection from being recorded a second time
	/// and switches the exit trigger to Accept.
	/// </summary>
	private bool m_bDoubleReward = false;
	/// <summary>
	/// Local transform given to the chest when BeginChestMovement moves it to the driftwood holder.
	/// </summary>
	public Vector3 m_DriftwoodChestStartingPosition = new Vector3( 0, 0, 0 );
	public Vector3 m_DriftwoodChestStartingRotation = new Vector3( 0, 0, 0 );
	public Vector3 m_DriftwoodChestStartingScale = new Vector3( 1, 1, 1 );

	private string m_SoomlaIDToGive = string.Empty;

	//==============================================================================
	public enum eRewardType
	{
		COINS,
		SPADES,
		MAPS
	};

	//==============================================================================
	public enum eState
	{
		PREPARE,
		WAIT_FOR_GIFT_TO_ARRIVE,
		TAP_TO_OPEN,
		OPEN_GIFT,
		GET_PRIZE,
		DISPLAY_PRIZE,
		PRIZE_DISPLAYED,
		PRIZE_ANIMIATE,
		WAIT_FOR_PLAYER_TO_EXIT_SCREEN
	};

	//==============================================================================
	void Awake() 
	{
		// Depends on cFreeGiftManager having registered itself in its own Awake; otherwise
		// m_FreeGiftManager is null here.
		cMasterManager.GetInstance().m_FreeGiftManager.m_FreeGiftScreen = this;
	}

	//==============================================================================
	void OnEnable() 
	{
		//Setup pirate ship & chest
		SetupShip();

		//Start preparing
		SetState( eState.PREPARE );
		// Each enable counts as one collected free gift in the stats, before the chest is even
		// opened.
		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat( cSaveDataComponent_Stats.eStats.FREE_GIFTS_COLLECTED, 1 );
		cSaveDataComponent_Stats.GetInstance().CommitStatsToSaveDataWithAchievements();
	}

	//==============================================================================
	void Update() 
	{
		switch ( m_State )
		{
		//--------------------------------------------------------------------------
		case eState.PREPARE:
			//Go to next state
			SetState( eState.WAIT_FOR_GIFT_TO_ARRIVE );
			break;
		//--------------------------------------------------------------------------
		case eState.WAIT_FOR_GIFT_TO_ARRIVE:
			// The chest cannot become tappable until the page transition has finished.
			if ( !cMasterManager.GetInstance().m_UIManager.IsTransitioning() )
			{
				SetState( eState.TAP_TO_OPEN );
			}
			break;
		//--------------------------------------------------------------------------
		case eState.TAP_TO_OPEN:
			// Stays idle until TappedChest moves the machine to OPEN_GIFT.
			break;
		//--------------------------------------------------------------------------
		case eState.OPEN_GIFT:
			AnimatorStateInfo animatorState = m_ChestAnimator.GetCurrentAnimatorStateInfo( 0 );
			// Waits on the clip itself, not just the trigger: the state name must match and
			// normalizedTime must be at least 0.5, which is halfway through one play.
			if ( animatorState.IsName( "FreeGift_chest_opening" ) && animatorState.normalizedTime >= 0.5f )
			{
				SetState( eState.GET_PRIZE );
			}
			break;
		//--------------------------------------------------------------------------
		case eState.GET_PRIZE:
			//Get the prize
			switch ( m_RewardType )
			{
			case eRewardType.COINS:
				// Each display is given the chest transform as its starting point before the
				// amount is granted.
				cMasterManager.GetInstance().m_CoinDisplay.PrepareForCurrencyChange( 
																					cCurrencyDisplay.eReason.FREE_GIFT_REWARD, 
																					m_FreeGiftChest.transform,
																					false );
				cMasterManager.GetInstance().m_CoinDisplay.GiveCurrency( 	cCurrencyDisplay.eReason.FREE_GIFT_REWARD, 
																			m_NumItemsToGive );
				break;
			case eRewardType.SPADES:
				cMasterManager.GetInstance().m_SpadeDisplay.PrepareForCurrencyChange( 
																					cCurrencyDisplay.eReason.FREE_GIFT_REWARD, 
																					m_FreeGiftChest.transform,
																					false );
				cMasterManager.GetInstance().m_SpadeDisplay.GiveCurrency( 	cCurrencyDisplay.eReason.FREE_GIFT_REWARD, 
																			m_NumItemsToGive );
				break;
			case eRewardType.MAPS:
				cMasterManager.GetInstance().m_MapDisplay.SetSpawnStartPos( 
																			m_FreeGiftChest.transform,
																			false,
																			cTapesDisplay.eAwardType.FREE_GIFT );
				cTapesDisplay.IncreaseLockerKeysCollected( 	"Free gift Prize", 
															m_NumItemsToGive,
															false );
				break;
			}
			

			//Get next state
			SetState( eState.DISPLAY_PRIZE );
			break;
		//--------------------------------------------------------------------------
		case eState.DISPLAY_PRIZE:
			// DISPLAY_PRIZE and PRIZE_ANIMIATE each pass through in one frame. AdvertSeen
			// re-enters PRIZE_ANIMIATE, so the doubled prize runs through PRIZE_DISPLAYED and the
			// exit step again.
			SetState( eState.PRIZE_ANIMIATE );
			break;
		//--------------------------------------------------------------------------
		case eState.PRIZE_ANIMIATE:
			SetState( eState.PRIZE_DISPLAYED );
			break;
		//--------------------------------------------------------------------------
		case eState.PRIZE_DISPLAYED:
			// Saves progress and restarts the timer only after the prize is granted.
			// GetAndAwardFreeGift was called with giveGift false, so this is the single place
			// where collection is recorded; the doubled prize passes here again and is not.
			if ( !m_bDoubleReward )
			{
				cMasterManager.GetInstance().m_FreeGiftManager.MarkGiftAsCollected();
			}
			SetState( eState.WAIT_FOR_PLAYER_TO_EXIT_SCREEN );
			break;
		//--------------------------------------------------------------------------
		case eState.WAIT_FOR_PLAYER_TO_EXIT_SCREEN:

			break;
		}
	}

	//==============================================================================
	void SetState( eState state )
	{
		m_State = state;

		// Entry actions run once per transition, while Update handles the per-frame waiting.
		switch ( state )
		{
		//--------------------------------------------------------------------------
		case eState.PREPARE:
			// Resets everything left from a previous visit, because the component and its fields
			// persist across enables.
			m_RewardText.SetText( string.Empty );
			m_bDoubleReward = false;
			m_SoomlaIDToGive = string.Empty;
			m_NumItemsToGive = 0;
			m_ChestButton.SetActive( false );
			break;
		//--------------------------------------------------------------------------
		case eState.WAIT_FOR_GIFT_TO_ARRIVE:
			m_RewardText.SetText( string.Empty );
			break;
		//--------------------------------------------------------------------------
		case eState.TAP_TO_OPEN:
			// The chest button is active only in this state, and TappedChest also ignores taps in
			// any other state.
			m_ChestButton.SetActive( true );
			break;
		//--------------------------------------------------------------------------
		case eState.OPEN_GIFT:
			m_ChestAnimator.SetTrigger( "open_chest" );
			m_ChestButton.SetActive( false );

			// giveGift is false, so the manager only chooses; the grant happens in GET_PRIZE and
			// the record in PRIZE_DISPLAYED.
			cMasterManager.GetInstance().m_FreeGiftManager.GetAndAwardFreeGift( out  m_SoomlaIDToGive, out m_NumItemsToGive, false );
			cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial( cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT );

			// Any ID other than maps or spades is shown and granted as coins.
			if ( m_SoomlaIDToGive == "currency_maps" )
			{
				m_RewardType = eRewardType.MAPS;
			}
			else if ( m_SoomlaIDToGive == "currency_spades" )
			{
				m_RewardType = eRewardType.SPADES;
			}
			else 
			{
				m_RewardType = eRewardType.COINS;
			}

			cMasterManager.GetInstance().m_VOManager.PlayVO( cVOManager.eType.GIFT_CLAIMED );
			break;
		//--------------------------------------------------------------------------
		case eState.DISPLAY_PRIZE:
			if ( m_RewardText != null )
			{
				StringBuilder displayString = new StringBuilder();
				// Amounts of 0 or 1 use the singular template and noun, and larger amounts use the
				// plural; for example, 5 coins uses RewardKeys and Coins.
				if ( m_NumItemsToGive <= 1 )
				{
					displayString.Append( ScriptLocalization.UI_FreeGiftScreen.RewardKey );
					switch ( m_RewardType )
					{
					case eRewardType.COINS:
						// The [currency] token in the localized template is replaced with the
						// currency noun.
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Coin );
						break;
					case eRewardType.SPADES:
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Spade );
						break;
					case eRewardType.MAPS:
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Map );
						break;
					}
				}
				else
				{
					displayString.Append( ScriptLocalization.UI_FreeGiftScreen.RewardKeys );
					switch ( m_RewardType )
					{
					case eRewardType.COINS:
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Coins );
						break;
					case eRewardType.SPADES:
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Spades );
						break;
					case eRewardType.MAPS:
						displayString.Replace( "[currency]", ScriptLocalization.UI_Currency.Maps );
						break;
					}
				}

				//And finally set the text
				cCurrencyInfoManager.cCurrencyInfo currencyInfo = null;
				switch ( m_RewardType )
				{
				case eRewardType.COINS:
					currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo( cCurrencyInfoManager.eCurrencyType.COINS );
					break;
				case eRewardType.SPADES:
					currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo( cCurrencyInfoManager.eCurrencyType.SPADES );
					break;
				case eRewardType.MAPS:
					currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo( cCurrencyInfoManager.eCurrencyType.MAPS );
					break;
				}
				// The font material and gradient are applied only when currency info is found;
				// otherwise the current styling stays.
				if ( currencyInfo != null )
				{
					m_RewardText.fontSharedMaterial = currencyInfo.m_FontMaterial;
					m_RewardText.colorGradientPreset = currencyInfo.m_TextGradient;
				}
					
				// This TextMeshPro SetText overload formats m_NumItemsToGive into the template's
				// numeric placeholder.
				m_RewardText.SetText( displayString.ToString(), m_NumItemsToGive );	
			}
			break;
		//--------------------------------------------------------------------------
		case eState.PRIZE_DISPLAYED:
			break;
		//--------------------------------------------------------------------------
		case eState.PRIZE_ANIMIATE:
			break;
		//--------------------------------------------------------------------------
		case eState.WAIT_FOR_PLAYER_TO_EXIT_SCREEN:
			//Set the trigger for the animator based on advert availablitiy
			if ( ( m_RewardType != eRewardType.COINS ) ||
				 m_bDoubleReward )
			{
				// Non-coin rewards and coins that were already doubled get Accept; a first pass
				// with coins gets SecondChance.
				m_ButtonAnimator.SetTrigger( "Accept" );
			}
			else
			{
				m_ButtonAnimator.SetTrigger( "SecondChance" );
			}
			break;
		}
	}

	//==============================================================================
	public void AdvertSeen( bool bReceiveReward )
	{
		//Active the accept button
		cMasterManager.GetInstance().m_UIManager.TryGetPage( cPage.ePage.FREE_GIFT_SCREEN ).SetButtonsInteractable( true );

		// Without a reward only the buttons are re-enabled. With one, only coins get a second
		// grant here, at the same amount.
		if ( bReceiveReward )
		{
			//Grant the reward if coins otherwise it'll get give in the chest
			if ( m_RewardType == eRewardType.COINS )
			{
				cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( "currency_coins", m_NumItemsToGive, "Free gift prize (doubled)" );	
			}
			// Setting the flag before re-entering PRIZE_ANIMIATE keeps PRIZE_DISPLAYED from
			// recording collection again and makes the exit step choose Accept.
			m_bDoubleReward = true;
			// DISPLAY_PRIZE is not re-entered, so this doubled message stays in place of the
			// amount text.
			m_RewardText.SetText(ScriptLocalization.UI_FreeGiftScreen.AwardDoubled );

			//Animate the prize and again
			SetState( eState.PRIZE_ANIMIATE );
		}
	}

	//==============================================================================
	public bool HasDoubleReward()
	{
		return m_bDoubleReward;
	}

	//==============================================================================
	void SetupShip()
	{
		//Remove old ship
		if ( m_Ship != null )
		{
			// A new ship is built on every enable, and the old one is destroyed first.
			Destroy( m_Ship );
			m_Ship = null;
		}

		//Clone ship
		m_Ship = Instantiate( cMasterManager.GetInstance().m_ShipManager.GetFreeGiftShipPrefab() );
		cObjectPool.SetObjectsLayer( m_Ship, "UI" );

		//Init ship
		m_Ship.transform.SetParent( m_ShipParentObject.transform );
		m_Ship.transform.localPosition = new Vector3( 0,0,0 );
		m_Ship.transform.localEulerAngles = new Vector3( 0,0,0 );
		m_Ship.transform.localScale = new Vector3( 1,1,1 );

		//Init ship childern
		m_SailingShip = m_Ship.transform.GetComponentInChildren<cSailingShip>( true );
		// Looked up on inactive children too, and SetupChest then reads m_ChestHolder from it.
		m_SailingShip.HideDestructables();

		//Setup chest
		SetupChest();
	}

	//==============================================================================
	void SetupChest()
	{
		//Clone chest
		if ( m_Chest == null )
		{
			// The chest is created once and reused. If it still sits under the old ship, the
			// reparenting below runs before Unity's deferred Destroy of that ship takes effect, so
			// the chest survives.
			m_Chest = Instantiate( m_ChestPrefab );
			cObjectPool.SetObjectsLayer( m_Chest, "UI" );
		}

		//Init chest
		m_Chest.transform.SetParent( m_SailingShip.m_ChestHolder.transform );
		m_Chest.transform.localPosition = new Vector3( 0,0,0 );
		m_Chest.transform.localEulerAngles = new Vector3( 0,0,0 );
		m_Chest.transform.localScale = new Vector3( 1,1,1 );

		//Init chest childern
		m_ChestAnimator = m_Chest.transform.GetComponentInChildren<Animator>( true );
		// Both references are fetched again on each setup; OPEN_GIFT and GET_PRIZE use them.
		m_FreeGiftChest = m_Chest.GetComponent<cFreeGiftChest>();
	}

	//==============================================================================
	public void BeginChestMovement()
	{
		//Add chest to driftwood holder
		m_Chest.transform.SetParent( m_DriftwoodChestHolder.transform );
		// Moves the chest off the ship onto the driftwood holder with the configured local
		// transform before the launch trigger fires.
		m_Chest.transform.localPosition = m_DriftwoodChestStartingPosition;
		m_Chest.transform.localEulerAngles = m_DriftwoodChestStartingRotation;
		m_Chest.transform.localScale = m_DriftwoodChestStartingScale;
		m_ChestAnimator.SetTrigger( "LaunchChest" );
		// Steps the animator once by the current frame's delta so the launch trigger is evaluated
		// right away instead of on the next automatic update.
		m_ChestAnimator.Update( Time.deltaTime );

	}

	//==============================================================================
	public void TappedChest()
	{
		// Taps outside TAP_TO_OPEN, including repeated taps after opening, do nothing.
		if ( m_State == eState.TAP_TO_OPEN )
		{
			SetState( eState.OPEN_GIFT );
		}
	}
}
