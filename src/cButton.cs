using UnityEngine;

using UnityEngine.UI;

using ArabicSupport;

using ElneRex;
using ElneRex.Store;
using ElneRex.RemoteData;
using ElneRex.ZendeNor;
using ElneRex.FFAnalytics;
using ElneRex.UI;

using MadCommons_MMC;
using Unity.Lang;

public class cButton : MonoBehaviour, IUIBackButtonListener {

	public enum eButton
	{
		NOT_SET,
		GAME_RESULT_SHARE,// 1
		SHARE_CHARACTER_SHARE,
		FB_INVITE,        
		FB_LIKE_BUTTON,

		FF_MESSAGE_OK,
		FF_MESSAGE_CLOSE,  // 6

		RATE_ME_SCREEN_OK,
		RATE_ME_SCREEN_LATER,

		ALLOW_NOTIFICATIONS_OK,   
		ALLOW_NOTIFICATIONS_LATER,  // 10

		TOGGLE_REPLAY_KIT,
		TOGGLE_MUSIC,    
		TOGGLE_SFX,

		SETTINGS_SCREEN_ENTER,
		SETTINGS_SCREEN_LEAVE,   //15

		CREDITS_SCREEN_ENTER,
		CREDITS_SCREEN_LEAVE,

		NATIVE_SERVICE_LOGIN,
		SHOW_LEADERBOARDS,
		SHARE_CHARACTER_LEAVE,  // 20

		VIEW_ACHIEVEMENTS,

		QUALITY_SETTINGS_ENTER,
		QUALITY_SETTINGS_LEAVE,

		ADS_NO_THANKS,
		ADS_WATCH_AD,  // 25

		REMOVE_ADS_ENTER,
		REMOVE_ADS_BACK,

		TITLE_SCREEN_PLAY,

		FREE_GIFT_ENTER,
		FREE_GIFT_LEAVE, //30

		CHARACTER_SELECT_ENTER,
		CHARACTER_SELECT_LEAVE,

		PAUSE_GAME,
		PAUSE_CONTINUE,
		PAUSE_QUIT,

		TITLE_SCREEN_PlAY_DUNGEON,
		TITLE_SCREEN_PLAY_SAILING,
		SAILING_STAGE_COMPLETE_CONTINUE,
		CONTINUE_SCREEN_WATCH_VIDEO,
		CONTINUE_SCREEN_GIVE_UP,
		DUNGEON_STAGE_COMPLETE_CONTINUE,
		RESULTS_MAINMENU,
		NO_SPADES_WATCH_VIDEO,
		NO_SPADES_BUY,
		NO_SPADES_EXIT,
		XTMS_CONTINUE,
		TREASURE_CAVE_LOSS_CONTINUE,
		TREASURE_CAVE_LOSS_WATCH_VIDEO,
		SPADE_LIFETIME_OFFER_OPEN,
		COIN_STORE_OPEN,
		COIN_STORE_EXIT,
		SPADE_STORE_OPEN,
		SPADE_STORE_EXIT,
		FREE_GIFT_WATCH_VIDEO,
		SHOW_DEBUG_SCREEN,
		HIDE_DEBUG_SCREEN,
		CONTINUE_SCREEN_BUY,
		TUTORIAL_POPUP_CONTINUE,
		FREE_COINS_WATCH_AD,
		FREE_COINS_LEAVE,
		CHARACTER_SELECT_ACCEPT,
		LEAVE_LIFETIME_SPADES,
		SET_UNLOCKED_SHARE,
		OPEN_MATIZ_FONT_LINK,
		OPEN_LAMINA_FONT_LINK,
		
		COUNT,
	}

	public eButton m_Button;
	public bool m_RespondToBackButton;
	public bool m_bAccessButtonGlobally;

	[Header("TvOS only")]
	public bool  m_bSelectedOnScreenEnter;
	public bool m_EnableAutomaticNavigation;

	private Button m_ButtonComponent;
	
	void Awake()
	{
		if( m_ButtonComponent == null )
			m_ButtonComponent = GetComponent<Button>();		
		
		// register button press function with unity event system
		m_ButtonComponent.onClick.AddListener(ButtonPressed);
	}

	void OnEnable()
	{		
		RegisterBackButton();
	}

	void OnDisable()
	{		
		DeregisterBackButton();
	}

	public void RegisterBackButton()
	{
		if (m_RespondToBackButton && cMasterManager.GetInstance().m_BackButtonManager != null)
			cMasterManager.GetInstance().m_BackButtonManager.RegisterBackButton( this ); 
	}

	public void DeregisterBackButton()
	{
		if (m_RespondToBackButton && cMasterManager.GetInstance().m_BackButtonManager != null)
			cMasterManager.GetInstance().m_BackButtonManager.DeRegisterBackButton( this );
	}

	public bool BackButtonPressed()
	{
		if( m_RespondToBackButton && gameObject.activeInHierarchy && m_ButtonComponent.IsInteractable() )
		{
			ButtonPressed();
			return true;
		}
		
		return false;
	}	
	
	public void SetInteractable( bool bInteractable )
	{		
		if( m_ButtonComponent == null )
			m_ButtonComponent = GetComponent<Button>();	
		
		m_ButtonComponent.interactable = bInteractable;
	}	

	// menu button functions
	public void ButtonPressed()
	{
		if( AdFrameworkManager.GetInstance().IsActive() || FFMessageManager.GetInstance().IsBusy( true ) )
			return;

		if( cMasterManager.GetInstance().m_GameManager.IsTransitioning() )
		{
			return;
		}
		
		#if UNITY_IOS
		iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
		#endif

		cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.BUTTON_PRESS );

		cMasterManager.GetInstance().m_InputManager.ResetInput();	


		switch( m_Button )
		{
		

		case eButton.NOT_SET:
			Debug.LogError( "Button not set! " + gameObject.name );
			break;
		case eButton.FREE_GIFT_ENTER:
			cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.FREE_GIFT_ENTER);
			break;
		case eButton.FREE_GIFT_LEAVE:
			cAnalyticsManager.GetInstance().LogFreeGift();
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.FREE_GIFT_SCREEN);
			cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN);
			cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN);
			break;
		case eButton.CHARACTER_SELECT_ENTER:
			cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.CHARACTER_SELECT_DISPLAY); 
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TITLE_SCREEN);
			cMasterManager.GetInstance().m_TutorialManager.HidePopupScreen();
			break;

		case eButton.CHARACTER_SELECT_LEAVE:			
			if( cFatStoreManager.GetInstance().IsAnyPurchaseInProgress() )
				return;	
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.CHARACTER_SELECT_SCREEN);
			cMasterManager.GetInstance().m_GameManager.StartStateAfterAds("CharacterSelectLeave", cGameManager.eState.TITLE_SCREEN);  
			break;

		case eButton.CHARACTER_SELECT_ACCEPT:
			if (cFatStoreManager.GetInstance().IsAnyPurchaseInProgress())
				return;
			cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.Accept();
			break;

		case eButton.SETTINGS_SCREEN_ENTER:
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TITLE_SCREEN);
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.SETTINGS_SCREEN );
			break;
		case eButton.SETTINGS_SCREEN_LEAVE:
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.TITLE_SCREEN);
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.SETTINGS_SCREEN);
			break;

		case eButton.TOGGLE_REPLAY_KIT:
			if( FatApp.GetInstance().IsReplayKitAvailable() )
			{
				bool b = cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT );

				if( b )
				{
					if( FatApp.GetInstance().IsReplayKitRecording() )
					{
						FatApp.GetInstance().ReplayKitStopRecording();
					}
				}

				cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().SetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT, !b );
			}
			break;

		case eButton.TOGGLE_MUSIC:
			{
				bool b = cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO );
				cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().SetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO, !b );

				cAudioManager.GetInstance().ToggleMusicGlobal(b);
            }
			break;

		case eButton.TOGGLE_SFX:
			{
				bool b = cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_SFX );
				cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().SetPlayerSetting( cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_SFX, !b );
				cAudioManager.GetInstance().ToggleSoundsGlobal(b);
            }
			break;

		case eButton.CREDITS_SCREEN_ENTER:
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.SETTINGS_SCREEN);
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.CREDITS_SCREEN );
			break;
		case eButton.CREDITS_SCREEN_LEAVE:
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.CREDITS_SCREEN);
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.SETTINGS_SCREEN );
			break;
		case eButton.NATIVE_SERVICE_LOGIN:
			if( cNativeSocial.Agent.IsLoggedIn() )
			{
				cNativeSocial.Agent.DoLogOutButtonAction();
			}
			else
			{
				cNativeSocial.Agent.DoLogInButtonAction();
			}
			break;

		case eButton.VIEW_ACHIEVEMENTS:			
			cNativeSocial.Agent.ShowAchievements();
			break;

		case eButton.SHOW_LEADERBOARDS:			
			cNativeSocial.Agent.ShowLeaderboard("Main");
			break;

		case eButton.ALLOW_NOTIFICATIONS_LATER:						
			cMasterManager.GetInstance().m_NotificationManager.PlayerResponse_DenyNotifications();
			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.TITLE_SCREEN );
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN);
			break;

		case eButton.ALLOW_NOTIFICATIONS_OK:						
			cMasterManager.GetInstance().m_NotificationManager.PlayerResponse_AllowNotifications();			
			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.TITLE_SCREEN );
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN);			
			break;

		case eButton.RATE_ME_SCREEN_OK:
		case eButton.RATE_ME_SCREEN_LATER:
			if( m_Button == eButton.RATE_ME_SCREEN_OK )
			{					
				cMasterManager.GetInstance().m_CoinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.RATE_GAME_REWARD, transform, false);
				cMasterManager.GetInstance().m_RateMeManager.PlayerResponse_DoRateMe();
			}
			else
			{
				cMasterManager.GetInstance().m_RateMeManager.PlayerResponse_DontRateMe();
			}	

			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.TITLE_SCREEN );
			cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.TITLE_SCREEN).SetButtonsInteractable(true);
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.RATE_ME_SCREEN);
			break;

		case eButton.FF_MESSAGE_CLOSE:
			FFMessageManager.GetInstance().MessageClosed();
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.ELNEREX_MESSAGE_SCREEN);			
			break;

		case eButton.FF_MESSAGE_OK:
			{
				FFMessageManager.GetInstance().MessageClosed();
				string header, body, url;
				cRemoteDataManager.GetInstance().GetFFMessageContents( out header, out body, out url );
				if( !string.IsNullOrEmpty( url ) )
				{
					Utils.OpenURL( url );					
				}			
				cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.ELNEREX_MESSAGE_SCREEN);
			}
			break;		

		case eButton.FB_LIKE_BUTTON:

			FFMessageManager.GetInstance().ShowInterstitial( true );

			break;

		case eButton.GAME_RESULT_SHARE:
			cMasterManager.GetInstance().m_UIManager.m_UICamera.GetComponent<cScreenShotHelper>().TakeScreenshot( cButton.eButton.GAME_RESULT_SHARE );
			break;

		case eButton.SHARE_CHARACTER_SHARE:
			cMasterManager.GetInstance().m_UIManager.m_UICamera.GetComponent<cScreenShotHelper>().TakeScreenshot( cButton.eButton.SHARE_CHARACTER_SHARE );
			break;

		case eButton.SET_UNLOCKED_SHARE:

			if(cMasterManager.GetInstance().m_CharacterManager.IsCharacterSetComplete( cMasterManager.GetInstance().m_CharacterManager.GetLastAwardedCharacter().m_Set ))
				cMasterManager.GetInstance().m_UIManager.m_UICamera.GetComponent<cScreenShotHelper>().TakeScreenshot( cButton.eButton.SET_UNLOCKED_SHARE );
			else
				cMasterManager.GetInstance().m_UIManager.m_UICamera.GetComponent<cScreenShotHelper>().TakeScreenshot( cButton.eButton.SHARE_CHARACTER_SHARE );

			break;

		case eButton.SHARE_CHARACTER_LEAVE:
			if( cMasterManager.GetInstance().m_UIManager.IsPageActive( cPage.ePage.CHARACTER_WON_SCREEN ) )
			{			
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.Refresh(false);
				cSetUnlockedScreen.SetUnlockedSet(cCharacterManager.eCharacterSets.DEFAULT);
				cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.CHARACTER_WON_SCREEN );
				cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.SET_COMPLETE_SCREEN );
				return;
			}
			else if( cTreasureCaveManager.GetInstance() != null )
			{
				cTreasureCaveManager.GetInstance().SetState( cTreasureCaveManager.eState.EXIT );
				return;
			}
			else if(cDungeon_Manager.GetInstance() != null && cMasterManager.GetInstance().m_GameManager.m_State == cGameManager.eState.PLAYING_DUNGEON)
			{
				cMasterManager.GetInstance().m_XMTSManager.LeaveXMTS(true);
			}
			else if ( cMasterManager.GetInstance().m_GameManager.m_State == cGameManager.eState.RESULTS)
			{
				cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.RESULTS_SCREEN);
				cMasterManager.GetInstance().m_GameManager.TransitionToState(cGameManager.eState.TITLE_SCREEN);
			}
			else if ( cMasterManager.GetInstance().m_GameManager.m_State == cGameManager.eState.CHARACTER_SELECT_DISPLAY)
			{
				cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.CHARACTER_SELECT_DISPLAY);
			}			
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.SET_COMPLETE_SCREEN );
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.CHARACTER_WON_SCREEN );					
			break;	

		case eButton.ADS_WATCH_AD:			
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo( cVideoAdsManager.eAdType.DISABLE_ADS, cGameManager.eState.ADS_FOLLOW_ON_STATE, cPage.ePage.DISABLE_ADS_SCREEN);			
			break;

		case eButton.ADS_NO_THANKS:			
			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.ADS_SHOW_INTERSTITIAL_THEN_CARRY_ON );
			cAnalyticsManager.GetInstance().LogAdvertRemovalScreen( cAnalyticsManager.eAdvertRemoval.Enable );
			break;

		case eButton.FREE_COINS_WATCH_AD:
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo(cVideoAdsManager.eAdType.FREE_COINS, cGameManager.eState.FREE_COINS_SUCCESS, cPage.ePage.LIMITED_TIME_OFFER_SCREEN);			
			break;

		case eButton.FREE_COINS_LEAVE:
			cMasterManager.GetInstance().m_FreeGemsManager.LeavePopup();
			break;

		case eButton.REMOVE_ADS_ENTER:			
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.REMOVE_POP_UP_ADS_SCREEN);
			break;
		case eButton.REMOVE_ADS_BACK:
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.REMOVE_POP_UP_ADS_SCREEN);			
			break;

		case eButton.PAUSE_GAME:
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.PAUSE_SCREEN);
			Time.timeScale = 0;
			cHUDScreen.GetInstance().UpdatePauseButtonVisibility();
			cAudioManager.GetInstance().PauseIngameSounds( true );
			break;

		case eButton.PAUSE_CONTINUE:
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.PAUSE_SCREEN);
			cAudioManager.GetInstance().PauseIngameSounds( false );
			Time.timeScale = 1;
			break;
		case eButton.PAUSE_QUIT:			
			Time.timeScale = 1;
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.PAUSE_SCREEN);
			cMasterManager.GetInstance().m_GameManager.TransitionToState(cGameManager.eState.TITLE_SCREEN);
			cAudioManager.GetInstance().PauseIngameSounds( false );
			break;

		case eButton.SAILING_STAGE_COMPLETE_CONTINUE:
			cMasterManager.GetInstance().m_DifficultyManager.StageComplete();
			break;

		case eButton.DUNGEON_STAGE_COMPLETE_CONTINUE:
			cMasterManager.GetInstance().m_DifficultyManager.StageComplete();
			break;

		case eButton.CONTINUE_SCREEN_WATCH_VIDEO:
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo( cVideoAdsManager.eAdType.CONTINUE, cGameManager.eState.CONTINUE_GAME , cPage.ePage.CONTINUE_SCREEN );
			break;

		case eButton.CONTINUE_SCREEN_GIVE_UP:
			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.RESULTS );
			break;

		case eButton.CONTINUE_SCREEN_BUY:
				int cost = (int)cFatStoreManager.GetInstance().GetItemCostAsDouble("bp_continue_for_coins");
				cost *= cMasterManager.GetInstance().m_GameManager.GetContinuesUsed() + 1;
				
				if(cFatStoreManager.GetInstance().GetItemBalance("currency_coins") >= cost)
				{
					cFatStoreManager.GetInstance().TakeItem("currency_coins", cost, "Continue");
					cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.CONTINUE_GAME );
					cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PURCHASE_CONTINUE, 1);
				}
				else
				{
					cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.COIN_SHOP_SCREEN);
					cMasterManager.GetInstance().m_CoinDisplay.Pulse();
				}
				break;

		case eButton.RESULTS_MAINMENU:	
			//fire analytics 
			cAnalyticsManager.GetInstance().LogResultsScreen();
			cMasterManager.GetInstance().m_DifficultyManager.ResetDifficulty(false);
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.RESULTS_SCREEN);						
			cMasterManager.GetInstance().m_GameManager.StartStateAfterAds("ResultsLeave", cGameManager.eState.TITLE_SCREEN, true);		
			break;

		case eButton.NO_SPADES_BUY:			
			cMasterManager.GetInstance().m_XMTSManager.BuyMoreSpades();
			break;

		case eButton.NO_SPADES_EXIT:			
			cMasterManager.GetInstance().m_XMTSManager.LeaveXMTS(false);
			cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PASSED_XMTS_UP, 1);
			break;

		case eButton.NO_SPADES_WATCH_VIDEO:			
			cMasterManager.GetInstance().m_XMTSManager.WatchVideoForSpades();
			break;

		case eButton.XTMS_CONTINUE:
			cMasterManager.GetInstance().m_XMTSManager.LeaveXMTS(true);
			break;

		case eButton.TREASURE_CAVE_LOSS_CONTINUE:
			if( cTreasureCaveManager.GetInstance() != null )
				cTreasureCaveManager.GetInstance().SetState( cTreasureCaveManager.eState.EXIT );
			break;

		case eButton.TREASURE_CAVE_LOSS_WATCH_VIDEO:
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo( cVideoAdsManager.eAdType.OPEN_ANOTHER_CHEST, cGameManager.eState.TRY_AGAIN_TREASURE_CAVE, cPage.ePage.LOOT_CAVE_LOSS_SCREEN);
			break;

		case eButton.SPADE_LIFETIME_OFFER_OPEN:
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN );
			break;

		case eButton.COIN_STORE_OPEN:
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.COIN_SHOP_SCREEN );
			break;

		case eButton.COIN_STORE_EXIT:
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.COIN_SHOP_SCREEN );

			if(cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.CHARACTER_SELECT_SCREEN) ||
                cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN))
				cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN);
			break;

		case eButton.SPADE_STORE_OPEN:
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.SPADES_SHOP_SCREEN );
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TITLE_SCREEN);
            cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_SPADES);
			break;

		case eButton.SPADE_STORE_EXIT:
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.SPADES_SHOP_SCREEN );
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.TITLE_SCREEN);
			break;

		case eButton.FREE_GIFT_WATCH_VIDEO:
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo( cVideoAdsManager.eAdType.DOUBLE_FREE_GIFT, cGameManager.eState.NONE, cPage.ePage.NOT_SET);
			break;

		case eButton.SHOW_DEBUG_SCREEN:
			cMasterManager.GetInstance().m_UIManager.ShowPage( cPage.ePage.DEBUG_SCREEN );
			break;

		case eButton.HIDE_DEBUG_SCREEN:
			cMasterManager.GetInstance().m_UIManager.HidePage( cPage.ePage.DEBUG_SCREEN );
			break;

		case eButton.TUTORIAL_POPUP_CONTINUE:
			cMasterManager.GetInstance().m_TutorialManager.ContinuePressed();
			break;

		case eButton.LEAVE_LIFETIME_SPADES:					
			cMasterManager.GetInstance().m_GameManager.StartState( cGameManager.eState.LEAVE_LIFETIME_SPADES );
			break;

		case eButton.OPEN_MATIZ_FONT_LINK:
			Utils.OpenURL( "http://www.dafont.com/matiz.font" );
			break;

		case eButton.OPEN_LAMINA_FONT_LINK:
			Utils.OpenURL( "http://www.dafont.com/prolamina-2.font" );
			break;
		}
				
	}	
}
