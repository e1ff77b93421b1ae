using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ElneRex;

/// <summary>
/// The dungeon environments; each has its own scene ("Dungeon_<name>"), loaded with the shared
/// "Dungeon" scene.
/// </summary>
public enum eDungeonEnvironments
{
	AZTEC,
	ISLAND,
	DECK,
}

/// <summary>
/// The game's flow hub in the Main scene: title, dungeon stages, sailing, treasure cave, continue,
/// results and the menus between them. Registers itself with cMasterManager on Awake. Modes are
/// switched behind a cover page: the dungeon scenes are reloaded, sailing and the cave are made
/// fresh from their templates.
/// </summary>
public class cGameManager : MonoBehaviour
{
	public enum eState
	{
		NONE,
		TITLE_SCREEN,
		CHARACTER_SELECT_DISPLAY,
		FREE_GIFT_ENTER,
		PLAYING_DUNGEON,
		DUNGEON_STAGE_COMPLETE,
		PLAYING_SAILING,
		SAILING_STAGE_COMPLETE,
		TREASURE_CAVE,
		TRY_AGAIN_TREASURE_CAVE,
		CONTINUE_SCREEN,
		CONTINUE_GAME,
		RESULTS,
		ADS_FOLLOW_ON_STATE,
		ADS_SHOW_INTERSTITIAL_THEN_CARRY_ON,
		FREE_COINS_SUCCESS,
		LEAVE_LIFETIME_SPADES,
	}

	/// <summary>
	/// Read by the loading screen to pick the environment scene, and by the dungeon code.
	/// </summary>
	public eDungeonEnvironments	m_DungeonEnvironment = eDungeonEnvironments.AZTEC;

	/// <summary>
	/// The shared best-score marker (cHighScoreIndicator) placed by the dungeon and sailing code.
	/// </summary>
	public GameObject			m_HighScoreIndicator;

	/// <summary>
	/// Inactive templates (or prefabs) cloned for each voyage and each cave visit, so their Awake
	/// runs afresh every time.
	/// </summary>
	public GameObject			m_SailingTemplate;
	public GameObject			m_TreasureCaveTemplate;

	/// <summary>
	/// Continues the player may buy or watch for in one run; after that death goes to results.
	/// </summary>
	public int					m_MaxContinues = 3;

	[HideInInspector]
	public eState				m_State = eState.NONE;

	private bool				m_bRunActive;
	private int					m_ContinuesUsed;
	private bool				m_bGameFinished;

	private cCoinStoreButton	m_CoinButton;
	private cSpadeStoreButton	m_SpadeButton;

	private string				m_AdLocation;
	private eState				m_StateAfterAds = eState.NONE;
	private bool				m_bTransitionAfterAds;

	// A mode switch: the cover page is shown, the old mode torn down once it covers the screen, then
	// the new one made; m_bTransitioning stays set until the cover has gone again.
	private bool				m_bTransitioning;
	private cPage.ePage			m_CoverPage = cPage.ePage.NOT_SET;
	private eState				m_TransitionTarget = eState.NONE;
	private bool				m_bCovered;
	private bool				m_bSpawnPending;

	private GameObject			m_SailingInstance;
	private GameObject			m_TreasureCaveInstance;
	private List<AsyncOperation> m_DungeonLoads = new List<AsyncOperation>();

	private bool				m_bTitlePopupsPending;

	private void Awake()
	{
		cMasterManager.GetInstance().m_GameManager = this;
	}

	private void Update()
	{
		// Torn down here rather than inside the page's animation callback.
		if (m_bCovered)
		{
			m_bCovered = false;
			OnScreenCovered();
		}

		// The new mode is made only once the old dungeon has gone, so its OnDestroy (which stops the
		// ambient) cannot undo the new mode's start.
		if (m_bSpawnPending && cDungeon_Manager.GetInstance() == null)
		{
			m_bSpawnPending = false;
			SpawnTransitionTarget();
		}

		if (m_DungeonLoads.Count > 0 && AreDungeonScenesLoaded())
		{
			m_DungeonLoads.Clear();
			SetActiveDungeonScene();
		}

		// Popups wait until the title (and anything else) has finished animating in.
		if (m_bTitlePopupsPending && m_State == eState.TITLE_SCREEN && !m_bTransitioning &&
			!cMasterManager.GetInstance().m_UIManager.IsTransitioning())
		{
			m_bTitlePopupsPending = false;
			TryShowTitlePopup();
		}
	}

	//-------------------------------------------------------------------------
	// States
	//-------------------------------------------------------------------------
	public void StartState(eState state)
	{
		cUIManager ui = cMasterManager.GetInstance().m_UIManager;

		switch (state)
		{
			case eState.NONE:
			{
				break;
			}
			case eState.TITLE_SCREEN:
			{
				EnterTitleScreen();
				break;
			}
			case eState.CHARACTER_SELECT_DISPLAY:
			{
				m_State = state;
				ui.ShowPage(cPage.ePage.CHARACTER_SELECT_SCREEN);
				break;
			}
			case eState.FREE_GIFT_ENTER:
			{
				cFreeGiftManager freeGift = cMasterManager.GetInstance().m_FreeGiftManager;
				if (freeGift.m_bForceFreeGift || freeGift.IsFreeGiftReady())
				{
					m_State = state;
					ui.ShowPage(cPage.ePage.FREE_GIFT_SCREEN);
					ui.HidePage(cPage.ePage.TITLE_SCREEN);
				}
				break;
			}
			case eState.DUNGEON_STAGE_COMPLETE:
			{
				m_State = state;
				ui.ShowPage(cPage.ePage.DUNGEON_STAGE_COMPLETE_SCREEN);
				break;
			}
			case eState.SAILING_STAGE_COMPLETE:
			{
				m_State = state;
				ui.ShowPage(cPage.ePage.SAILING_STAGE_COMPLETE_SCREEN);
				break;
			}
			case eState.TRY_AGAIN_TREASURE_CAVE:
			{
				// The video's reward (cTreasureCaveManager.WatchedVideoSuccess) has already sent the
				// cave back to choosing a chest; the flow stays in the cave.
				ui.HidePage(cPage.ePage.LOOT_CAVE_LOSS_SCREEN);
				m_State = eState.TREASURE_CAVE;
				break;
			}
			case eState.CONTINUE_SCREEN:
			{
				m_State = state;
				ui.ShowPage(cPage.ePage.CONTINUE_SCREEN);
				break;
			}
			case eState.CONTINUE_GAME:
			{
				ContinueGame();
				break;
			}
			case eState.RESULTS:
			{
				EnterResults();
				break;
			}
			case eState.ADS_FOLLOW_ON_STATE:
			{
				ui.HidePage(cPage.ePage.DISABLE_ADS_SCREEN);
				CarryOnAfterAds();
				break;
			}
			case eState.ADS_SHOW_INTERSTITIAL_THEN_CARRY_ON:
			{
				ui.HidePage(cPage.ePage.DISABLE_ADS_SCREEN);
				AdFrameworkInterface.GetInstance().ShowInterstitial(m_AdLocation, CarryOnAfterAds);
				break;
			}
			case eState.FREE_COINS_SUCCESS:
			{
				ui.HidePage(cPage.ePage.LIMITED_TIME_OFFER_SCREEN);
				StartState(eState.TITLE_SCREEN);
				break;
			}
			case eState.LEAVE_LIFETIME_SPADES:
			{
				ui.HidePage(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN);
				// Shown over the title it was a title popup; going back lets the next one come.
				if (m_State == eState.TITLE_SCREEN && ui.IsPageActive(cPage.ePage.TITLE_SCREEN))
				{
					StartState(eState.TITLE_SCREEN);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Switches mode behind a cover page (MAP_TRANSITION_SCREEN for sailing, TRANSITION_SCREEN
	/// otherwise). Going to the title while a run is active quits the run.
	/// </summary>
	public void TransitionToState(eState state)
	{
		if (state == eState.TITLE_SCREEN && m_bRunActive)
		{
			EndRun();
			cMasterManager.GetInstance().m_DifficultyManager.ResetDifficulty(false);
		}

		m_TransitionTarget = state;
		m_CoverPage = state == eState.PLAYING_SAILING ? cPage.ePage.MAP_TRANSITION_SCREEN : cPage.ePage.TRANSITION_SCREEN;
		m_bTransitioning = true;

		cMasterManager.GetInstance().m_UIManager.ShowPage(m_CoverPage);
	}

	/// <summary>
	/// Offers the ad-removal video, or an interstitial, first when adverts are due, then enters the
	/// state (through the cover page when bTransition is set).
	/// </summary>
	public void StartStateAfterAds(string adLocation, eState state, bool bTransition = false)
	{
		m_AdLocation = adLocation;
		m_StateAfterAds = state;
		m_bTransitionAfterAds = bTransition;

		if (cMasterManager.GetInstance().ShouldShowAdverts())
		{
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.DISABLE_ADS_SCREEN);
			return;
		}

		CarryOnAfterAds();
	}

	private void CarryOnAfterAds()
	{
		eState state = m_StateAfterAds;
		m_StateAfterAds = eState.NONE;

		if (m_bTransitionAfterAds)
		{
			TransitionToState(state);
		}
		else
		{
			StartState(state);
		}
	}

	public bool IsTransitioning()
	{
		return m_bTransitioning;
	}

	//-------------------------------------------------------------------------
	// Run
	//-------------------------------------------------------------------------
	public bool IsRunActive()
	{
		return m_bRunActive;
	}

	public void SetRunActive(bool bActive)
	{
		m_bRunActive = bActive;
	}

	public int GetContinuesUsed()
	{
		return m_ContinuesUsed;
	}

	/// <summary>
	/// Tap to play on the title (called with false).
	/// </summary>
	public void StartGame(bool bSailing)
	{
		m_ContinuesUsed = 0;
		cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TITLE_SCREEN);

		// Before the dungeon starts playing, which checks whether its tutorial runs.
		cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON);

		BeginDungeonStage();
		cDungeon_Manager.GetInstance().StartGame();
	}

	/// <summary>
	/// After a death: offers the continue screen while continues are left (true), otherwise goes to
	/// the results.
	/// </summary>
	public bool TryToContinue()
	{
		if (m_ContinuesUsed < m_MaxContinues)
		{
			StartState(eState.CONTINUE_SCREEN);
			return true;
		}

		StartState(eState.RESULTS);
		return false;
	}

	private void ContinueGame()
	{
		// Only a continue the player took from the continue screen raises the price of the next;
		// the automatic ones of new players are free.
		if (m_State == eState.CONTINUE_SCREEN)
		{
			++m_ContinuesUsed;
		}
		cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.CONTINUE_SCREEN);

		cDungeon_Manager dungeon = cDungeon_Manager.GetInstance();
		if (dungeon != null)
		{
			m_State = eState.PLAYING_DUNGEON;
			dungeon.SetState(cDungeon_Manager.eState.STATE_CONTINUE);
		}
		else if (cSailing_Manager.GetInstance() != null)
		{
			m_State = eState.PLAYING_SAILING;
			cSailing_Manager.GetInstance().SetState(cSailing_Manager.eState.STATE_RESURRECTING);
		}
	}

	private void EnterResults()
	{
		// A second request (the double-coins video comes back to this state) only shows the page.
		if (m_State == eState.RESULTS)
		{
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.RESULTS_SCREEN);
			return;
		}

		m_State = eState.RESULTS;

		cUIManager ui = cMasterManager.GetInstance().m_UIManager;
		ui.HidePage(cPage.ePage.CONTINUE_SCREEN);
		ui.HidePage(cPage.ePage.GAMEPLAY_SCREEN);

		// The count-ups read this run's stats and the old best score as the page enables, so the
		// run is committed after.
		ui.ShowPage(cPage.ePage.RESULTS_SCREEN);
		cAudioManager.GetInstance().PlayMusic(cAudioManager.eMusic.RESULTS);

		EndRun();
	}

	/// <summary>
	/// Spots still waiting are missed, the run's stats (and best score) are committed.
	/// </summary>
	private void EndRun()
	{
		TryToggleReplayKitRecording(false);

		if (cDungeon_SetManager.GetInstance() != null)
		{
			cDungeon_SetManager.GetInstance().LogAnyMissedXMTS();
		}

		cSaveDataComponent_Stats.GetInstance().CommitStatsToSaveDataWithAchievements();

		m_bRunActive = false;
		m_bGameFinished = true;
	}

	private void BeginDungeonStage()
	{
		m_State = eState.PLAYING_DUNGEON;

		cUIManager ui = cMasterManager.GetInstance().m_UIManager;
		ui.ShowPage(cPage.ePage.GAMEPLAY_SCREEN);
		HideCoverPage();

		cAudioManager.GetInstance().PlayMusic(cAudioManager.eMusic.MAIN_MENU);
	}

	/// <summary>
	/// Starts (or stops) screen recording when the player enabled it; true when something changed.
	/// </summary>
	public bool TryToggleReplayKitRecording(bool bStart)
	{
		FatApp app = FatApp.GetInstance();
		if (!app.IsReplayKitAvailable())
		{
			return false;
		}

		if (bStart)
		{
			if (!cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT) ||
				app.IsReplayKitRecording())
			{
				return false;
			}
			return app.ReplayKitStartRecording();
		}

		if (app.IsReplayKitRecording())
		{
			app.ReplayKitStopRecording();
			return true;
		}
		return false;
	}

	//-------------------------------------------------------------------------
	// Title screen
	//-------------------------------------------------------------------------
	/// <summary>
	/// The dungeon reached its intro: the title at boot and after a reload, or the next stage of an
	/// active run (which the dungeon then starts playing itself).
	/// </summary>
	public void OnTitleScreenReady()
	{
		if (m_bRunActive)
		{
			BeginDungeonStage();
			return;
		}

		HideCoverPage();
		StartState(eState.TITLE_SCREEN);
	}

	private void EnterTitleScreen()
	{
		m_State = eState.TITLE_SCREEN;

		cUIManager ui = cMasterManager.GetInstance().m_UIManager;
		ui.HidePage(cPage.ePage.GAMEPLAY_SCREEN);

		// Back from a popup the title is still up with its buttons locked.
		cPage title = ui.TryGetPage(cPage.ePage.TITLE_SCREEN);
		if (title.IsPageActive() && !title.IsInTransition())
		{
			title.SetButtonsInteractable(true);
		}
		ui.ShowPage(cPage.ePage.TITLE_SCREEN);

		cAudioManager.GetInstance().PlayMusic(cAudioManager.eMusic.MAIN_MENU);

		// The balances shown so far were the starting ones; from now on changes animate.
		cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_RECEIVED_INITIAL_SPADES, true);

		m_bTitlePopupsPending = true;
	}

	/// <summary>
	/// At most one thing greets the player on the title: a tutorial, else the free-coins offer (once
	/// per finished game), the rate-me prompt, the lifetime-spades offer or the notification request.
	/// Closing a popup re-enters the title state, which may bring the next.
	/// </summary>
	private void TryShowTitlePopup()
	{
		cMasterManager master = cMasterManager.GetInstance();

		if (master.m_TutorialManager.OnTitleScreenReady() || master.m_TutorialManager.IsTutorialActive())
		{
			return;
		}

		if (m_bGameFinished)
		{
			m_bGameFinished = false;
			if (master.m_FreeGemsManager.TryShowPopup())
			{
				LockTitleButtons();
				return;
			}
		}

		cRateMeManager rateMe = master.m_RateMeManager;
		if (rateMe.CanShowRateMePopup() && rateMe.TryShowRateMePopupAndClearConditions())
		{
			master.m_UIManager.ShowPage(cPage.ePage.RATE_ME_SCREEN);
			LockTitleButtons();
			return;
		}

		if (master.m_LifeTimeSpadesManager.CanShow())
		{
			master.m_LifeTimeSpadesManager.Show();
			LockTitleButtons();
			return;
		}

		if (master.m_NotificationManager != null && master.m_NotificationManager.TryShowNotificationRequest())
		{
			LockTitleButtons();
		}
	}

	private void LockTitleButtons()
	{
		cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.TITLE_SCREEN).SetButtonsInteractable(false);
	}

	//-------------------------------------------------------------------------
	// Scenes and mode switching
	//-------------------------------------------------------------------------
	private string GetEnvironmentSceneName()
	{
		switch (m_DungeonEnvironment)
		{
			case eDungeonEnvironments.ISLAND:	return "Dungeon_Island";
			case eDungeonEnvironments.DECK:		return "Dungeon_Deck";
			default:							return "Dungeon_Aztec";
		}
	}

	/// <summary>
	/// Makes the environment scene active, so objects made at runtime go with the dungeon.
	/// </summary>
	public void SetActiveDungeonScene()
	{
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(GetEnvironmentSceneName()));
	}

	private bool AreDungeonScenesLoaded()
	{
		for (int i = 0; i < m_DungeonLoads.Count; ++i)
		{
			if (!m_DungeonLoads[i].isDone)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The screen is covered: everything of the old mode goes.
	/// </summary>
	private void OnScreenCovered()
	{
		cMasterManager.GetInstance().m_UIManager.HideAllActivePages(m_CoverPage);

		// At once, so their OnDestroy runs before the next mode starts.
		if (m_SailingInstance != null)
		{
			DestroyImmediate(m_SailingInstance);
		}
		if (m_TreasureCaveInstance != null)
		{
			DestroyImmediate(m_TreasureCaveInstance);
		}

		if (cDungeon_Manager.GetInstance() != null)
		{
			SceneManager.UnloadScene(GetEnvironmentSceneName());
			SceneManager.UnloadScene("Dungeon");
		}

		m_bSpawnPending = true;
	}

	private void SpawnTransitionTarget()
	{
		cUIManager ui = cMasterManager.GetInstance().m_UIManager;

		switch (m_TransitionTarget)
		{
			case eState.PLAYING_SAILING:
			{
				// cSailing_Manager.OnEnable starts the voyage; it sails once the map page has gone.
				m_State = eState.PLAYING_SAILING;
				m_SailingInstance = SpawnFromTemplate(m_SailingTemplate);
				ui.ShowPage(cPage.ePage.GAMEPLAY_SCREEN);
				HideCoverPage();
				break;
			}
			case eState.TREASURE_CAVE:
			{
				m_State = eState.TREASURE_CAVE;
				m_TreasureCaveInstance = SpawnFromTemplate(m_TreasureCaveTemplate);
				ui.ShowPage(cPage.ePage.GAMEPLAY_SCREEN);
				HideCoverPage();
				break;
			}
			default:
			{
				// A fresh dungeon, built for the current difficulty; its intro calls
				// OnTitleScreenReady, which takes the cover away.
				m_DungeonLoads.Add(SceneManager.LoadSceneAsync(GetEnvironmentSceneName(), LoadSceneMode.Additive));
				m_DungeonLoads.Add(SceneManager.LoadSceneAsync("Dungeon", LoadSceneMode.Additive));
				break;
			}
		}
	}

	private GameObject SpawnFromTemplate(GameObject template)
	{
		GameObject instance = Instantiate(template);
		instance.SetActive(true);
		return instance;
	}

	private void HideCoverPage()
	{
		if (m_CoverPage != cPage.ePage.NOT_SET)
		{
			cMasterManager.GetInstance().m_UIManager.HidePage(m_CoverPage);
		}
	}

	//-------------------------------------------------------------------------
	// Page callbacks
	//-------------------------------------------------------------------------
	public void PageTransitionInStarted(cPage.ePage page)
	{
		cPage shown = cMasterManager.GetInstance().m_UIManager.TryGetPage(page);
		if (shown != null)
		{
			shown.UpdateCurrencyDisplays();
		}
	}

	public void PageTransitionInEnded(cPage.ePage page)
	{
		if (m_bTransitioning && page == m_CoverPage)
		{
			m_bCovered = true;
		}
	}

	public void PageTransitionOutEnded(cPage.ePage page)
	{
		if (page == m_CoverPage)
		{
			m_bTransitioning = false;
			m_CoverPage = cPage.ePage.NOT_SET;
		}

		// The page now on top decides the currency displays again.
		if (page != cPage.ePage.CURRENCY_SCREEN && page != cPage.ePage.SPADES_SCREEN && page != cPage.ePage.MAP_FRAGMENTS_SCREEN)
		{
			cMasterManager.GetInstance().m_UIManager.UpdateCurrencyDisplays();
		}
	}

	//-------------------------------------------------------------------------
	// Store buttons
	//-------------------------------------------------------------------------
	public void RegisterCoinButton(cCoinStoreButton button)
	{
		m_CoinButton = button;
	}

	public void RegisterSpadeButton(cSpadeStoreButton button)
	{
		m_SpadeButton = button;
	}

	public void ShowCoinStoreButton(bool bShow)
	{
		if (m_CoinButton == null)
		{
			return;
		}

		if (bShow)
		{
			m_CoinButton.ShowButton();
		}
		else
		{
			m_CoinButton.HideButton();
		}
	}

	public void ShowSpadeStoreButton(bool bShow)
	{
		if (m_SpadeButton == null)
		{
			return;
		}

		if (bShow)
		{
			m_SpadeButton.ShowButton();
		}
		else
		{
			m_SpadeButton.HideButton();
		}
	}
}
