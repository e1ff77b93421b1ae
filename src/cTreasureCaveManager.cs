/*
 * Runs the treasure cave scene, a chest-picking prize game. Awake spawns the skeleton, the prize
 * character and the equipped player under their holders, and picks the prize once, updating the
 * saved duplicate count. OnEnable enters START. SetState does each state's one-time entry work,
 * while UpdateState polls timers and animator states every frame to step through START,
 * PIRATE_LORD_INTRO, INTRO_CARRY_PRIZE, SHUFFLE, PLAYER_INTRO and SELECTING_CHEST. From there,
 * chest taps and the watched-video callback drive OPENING_CHEST, where OpenChest rolls the
 * outcome, and then RESULT shows a screen. A static instance gives other code access, and a second
 * instance destroys itself in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

///////////////////////////////////////////////////////
//
//	cTreasureCaveManager
//
//	Manages the logic and state of the Treasure Cave
//
///////////////////////////////////////////////////////

public class cTreasureCaveManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only by that same object, so GetInstance
	/// returns null before Awake and after destruction.
	/// </summary>
	private static cTreasureCaveManager m_Instance;

	///////////////////////////////////////////////////////
	// States
	///////////////////////////////////////////////////////
	public enum eState
	{
		/// <summary>
		/// Listed in the order UpdateState normally walks them. SELECTING_CHEST is re-entered from
		/// WatchedVideoSuccess after a loss, and nothing in this class enters EXIT itself.
		/// </summary>
		START,
		PIRATE_LORD_INTRO,
		INTRO_CARRY_PRIZE,
		SHUFFLE,
		PLAYER_INTRO,
		SELECTING_CHEST,
		OPENING_CHEST,
		RESULT,
		EXIT
	};

	public enum ePirateLordAnims
	{
		SHUFFLE,
		HAPPY,
		SAD
	}

	public enum ePlayerAnims
	{
		RUN_IN,
		HAPPY,
		SAD
	}

	///////////////////////////////////////////////////////
	public Camera m_Camera;

	public Animator m_PirateLordAnimator;
	public GameObject m_PrizeHolder;

	public GameObject m_SkeletonHolder;

	public GameObject m_PlayerHolder;

	public Animation m_ChestsAnim;
	public cTreasureCave_Chest[] m_Chests;

	[Header("Chances")]
	public float m_ChanceToUnlockCharacter = 33.0f;
	/// <summary>
	/// Used instead of the base chance once WatchedVideoSuccess has run during this visit.
	/// </summary>
	public float m_ChanceToUnlockCharacterAfterVideo = 50.0f;

	/// <summary>
	/// Saved duplicate count at which SetupPrize passes true to the random character pick. For
	/// example, with 5, the fifth duplicate in a row allows it. Zero or less turns this rule off.
	/// </summary>
	public float m_NumberOfDuplicatesBeforeUnique = 5.0f;
	/// <summary>
	/// Loss-streak limit for OpenChest. With 5, five recorded losses turn the next failed roll into
	/// a win. Zero or less disables it.
	/// </summary>
	public float m_NumberOfFailsBeforeForceSuccess = 5.0f;

	/// <summary>
	/// When non-empty, it overrides both the tutorial prize and the random prize.
	/// </summary>
	public string m_ForcePrizeSoomlaID = string.Empty;

	/// <summary>
	/// Passed as the delay of the chest landing sound, so it sounds after the shuffle has started.
	/// </summary>
	public float m_ChestLandingDelay = 2.0f;

	///////////////////////////////////////////////////////
	// Variables
	///////////////////////////////////////////////////////
	private eState m_State;
	private cHUDScreen m_HUD;

	private float m_fTimer;
	private cCharacterManager.cCharacterItem m_PrizeItem;

	private Animator m_PrizeAnimator;
	private Animator m_SkeletonAnimator;
	private Animator m_PlayerAnimator;

	/// <summary>
	/// Cleared on START and set by WatchedVideoSuccess. It switches the win chance and which loss
	/// page RESULT shows.
	/// </summary>
	private bool m_bHasWatchedVideo;
	/// <summary>
	/// Outcome of the last OpenChest, read by RESULT, HasWonAPrize and GetPrizeType.
	/// </summary>
	private bool m_bSuccess;

	/// <summary>
	/// Set on every player animation trigger and consumed by the PLAYER_INTRO update, which moves
	/// the holder from y = -5 (set in SetUpPlayer) back to 0.
	/// </summary>
	bool m_bResetPlayerHeight;

	/// <summary>
	/// Fixed in SetupPrize from whether the prize was already unlocked when picked.
	/// </summary>
	bool m_bDuplicateCharacter;

	/// <summary>
	/// Last opened chest. It is -1 after START, so any chest can be tapped first. It also indexes
	/// m_Chests and picks the prize's x position.
	/// </summary>
	private int m_PreviousChestIndex = -1;

	/////////////////////////////////////////////////////////
	//	Awake
	/////////////////////////////////////////////////////////
	private void Awake()
	{
		// A second manager logs and destroys itself at once. OnDestroy then sees it is not
		// m_Instance and leaves the first one alone.
		if (m_Instance)
		{
			Debug.LogError("[cMasterManager] cMasterManager Awake() called twice!");
			DestroyImmediate(gameObject);
			return;
		}
		m_Instance = this;
		
		// The HUD may be absent; SetState then leaves the pause button alone.
		cPage Page = cMasterManager.GetInstance().m_UIManager.TryGetPage( cPage.ePage.GAMEPLAY_SCREEN );
		if (Page != null)
		{
			m_HUD = Page.gameObject.GetComponentInChildren<cHUDScreen>(true);
		}

		// Set up skeleton
		m_PirateLordAnimator.gameObject.SetActive( false );
		// Awake runs once per object, so the prize and its duplicate counting are settled once,
		// before the first START. Re-enabling replays the scene with the same prize.
		SetUpSkeleton();
		SetupPrize();
		SetUpPlayer();
		SetupHighScoreIndicator();
		m_Chests[1].OpenChest(false);
	}

	/////////////////////////////////////////////////////////
	//	OnEnable
	/////////////////////////////////////////////////////////
	private void OnEnable()
	{
		// Every enable restarts at START, which clears the video flag and the chest index but
		// keeps the prize chosen in Awake.
		SetState(eState.START);
		
		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.TREASURE_CAVES_VISITED, 1);
	}

	/////////////////////////////////////////////////////////
	//	OnDestroy
	/////////////////////////////////////////////////////////
	private void OnDestroy()
	{
		// A duplicate destroyed in its Awake leaves the first manager, its instance and its audio alone.
		if (m_Instance != this)
		{
			return;
		}
		m_Instance = null;
		cAudioManager.GetInstance().StopAmbient();
		cAudioManager.GetInstance().ResetIngameSoundModifiers();
	}

	/////////////////////////////////////////////////////////
	//	SetUpSkeleton
	/////////////////////////////////////////////////////////
	private void SetUpSkeleton()
	{
		cCharacterManager.cSkeletonItem SkeletonItem = cMasterManager.GetInstance().m_CharacterManager.GetRandomSkeletonItem();
		GameObject NewChar = Instantiate(SkeletonItem.m_Prefab);
		NewChar.transform.SetParent( m_SkeletonHolder.transform );
		// Zeroed local transform so the spawned model sits exactly on its holder, which carries
		// the scene placement.
		NewChar.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		m_SkeletonAnimator = NewChar.GetComponentInChildren<Animator>(true);

	}


	/////////////////////////////////////////////////////////
	//	SetUpPlayer
	/////////////////////////////////////////////////////////
	private void SetUpPlayer()
	{
		cCharacterManager.cCharacterItem CharacterItem = cMasterManager.GetInstance().m_CharacterManager.m_EquippedCharacter;

		GameObject NewChar = Instantiate(CharacterItem.m_CharacterPrefab);
		NewChar.transform.SetParent( m_PlayerHolder.transform );
		NewChar.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		NewChar.SetActive( true );

		m_PlayerAnimator = NewChar.GetComponentInChildren<Animator>(true);

		Vector3 StartPos = m_PlayerHolder.transform.localPosition;
		// Starts the player holder at y = -5. The PLAYER_INTRO update puts it at 0 after the
		// run-in trigger.
		StartPos.y = -5.0f;
		m_PlayerHolder.transform.localPosition = StartPos;
	}

	/////////////////////////////////////////////////////////
	//	SetUpPrize
	/////////////////////////////////////////////////////////
	private void SetupPrize()
	{
		// Priority order is the forced ID, then the tutorial character while that tutorial is
		// incomplete, then a random pick.
		if (m_ForcePrizeSoomlaID != string.Empty)
		{
			m_PrizeItem = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID(m_ForcePrizeSoomlaID);
		}
		else if (!cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE))
		{
			// Give them the tutorial character
			m_PrizeItem = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID( cMasterManager.GetInstance().m_TweakablesManager.m_TutorialCharacterAwardedSoomlaID );
		}
		else
		{
			bool bAllowGoldMedallion = false;

			bool bForceCharacterUnique = cMasterManager.GetInstance().m_TweakablesManager.m_bForceTreasureCaveUniquePrize;

			// Example: with a threshold of 5 and 5 saved duplicates, bAllowGoldMedallion becomes
			// true. The tweakable flag sets it regardless of the count.
			if (bForceCharacterUnique || (m_NumberOfDuplicatesBeforeUnique > 0.0f && m_NumberOfDuplicatesBeforeUnique <= cSaveDataComponent_Player.GetInstance().GetSaveData().GetTreasureCaveDuplicates()))
			{
				bAllowGoldMedallion = true;
			}

			m_PrizeItem = cMasterManager.GetInstance().m_CharacterManager.GetRandomTreasureCaveCharacter(bAllowGoldMedallion);
		}

		// Counted when the prize is picked, not when it is won. Drawing an owned character adds
		// one, and drawing a new one resets the count to zero, whatever the chest outcome.
		if (m_PrizeItem.m_Unlocked)
		{
			cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseTreasureCaveDuplicates();
			m_bDuplicateCharacter = true;
		}
		else
		{
			cSaveDataComponent_Player.GetInstance().GetSaveData().ResetTreasureCaveDuplicates();
			m_bDuplicateCharacter = false;
		}


		GameObject NewChar = Instantiate(m_PrizeItem.m_CharacterPrefab);
		NewChar.transform.SetParent( m_PrizeHolder.transform );
		NewChar.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
		NewChar.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		m_PrizeAnimator = NewChar.GetComponentInChildren<Animator>(true);

	}

	
	/////////////////////////////////////////////////////////
	//	GetInstance
	/////////////////////////////////////////////////////////
	public static cTreasureCaveManager GetInstance()
	{
		return m_Instance;
	}

	/////////////////////////////////////////////////////////
	//	Update
	/////////////////////////////////////////////////////////
	private void Update()
	{
		// Update state
		UpdateState();
	}

	/////////////////////////////////////////////////////////
	//	SetState
	/////////////////////////////////////////////////////////
	public void SetState( eState state )
	{
		// Entry work below runs once per call. Per-frame waiting lives in UpdateState. The HUD
		// pause button is refreshed after every change.
		m_State = state;

		switch (state)
		{
		case eState.START :
			m_bHasWatchedVideo = false;
			m_PreviousChestIndex = -1;

			// Half-second delay, counted down in UpdateState only while the UI is not
			// transitioning.
			m_fTimer = 0.5f;

			cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.CAVE, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_SHAKE,null,true,true);
			break;

		case eState.PIRATE_LORD_INTRO :
			m_PirateLordAnimator.gameObject.SetActive( true );
			cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.PIRATE_LORD_LAUGH);
			break;

		case eState.INTRO_CARRY_PRIZE :

			if (m_SkeletonAnimator != null)
			{
				m_SkeletonAnimator.SetTrigger("Treasure_cave_skeleton");
			}

			if (m_PrizeAnimator != null)
			{
				m_PrizeAnimator.SetTrigger("Treasure_Cave_pirate");
			}
			else
			{
				Debug.LogError("No Prize Animator!");
			}
			break;

		case eState.SHUFFLE:
			// Stops the shake sound looped since START, before the shuffle sounds begin.
			cAudioManager.GetInstance().StopSound(cAudioManager.eSound.CHEST_SHAKE);
			TriggerPirateLordAnim(ePirateLordAnims.SHUFFLE);
			m_ChestsAnim.Play("TreasureCave_chest_shuffle");
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_SHUFFLE,null,true,true);
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_LANDING,m_ChestLandingDelay,true,true);
			// The idle clip is queued behind the shuffle. PLAYER_INTRO waits until the shuffle
			// clip is no longer playing.
			m_ChestsAnim.Play("TreasureCave_chest_idle", AnimationPlayMode.Queue);
			break;
		case eState.PLAYER_INTRO:
			TriggerPlayerAnim( ePlayerAnims.RUN_IN );
			break;

		case eState.SELECTING_CHEST :
			cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE);
			break;

		case eState.OPENING_CHEST :

			// OpenChest reads m_PreviousChestIndex, which TappedAChest sets before entering this
			// state. The same index then selects the chest to open here.
			m_bSuccess =  OpenChest();

			m_Chests[m_PreviousChestIndex].OpenChest(true);
			m_Chests[m_PreviousChestIndex].ShowEffects(m_bSuccess);

			if (m_bSuccess)
			{
				TriggerPirateLordAnim( ePirateLordAnims.SAD );
				TriggerPlayerAnim( ePlayerAnims.HAPPY );
			}
			else
			{
				TriggerPirateLordAnim( ePirateLordAnims.HAPPY );
				TriggerPlayerAnim( ePlayerAnims.SAD );

				cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.GACHA_FAIL);
			}

			// Two seconds of reaction animations before UpdateState moves to RESULT.
			m_fTimer = 2.0f;

			cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE);
			break;

		case eState.RESULT :

			if (m_bSuccess)
			{
				// m_Unlocked decides between the duplicate screen and granting the character. Both
				// branches count as a prize won.
				if (m_PrizeItem.m_Unlocked)
				{
					cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.DUPLICATE_CHARACTER);
					cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.DUPLICATE_CHARACTER_SCREEN);
					cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.TREASURE_CAVE_DUPLICATES, 1);
				}
				else
				{
					cMasterManager.GetInstance().m_CharacterManager.GiveCharacterForFree(m_PrizeItem, "Won from Treasure cave");
					cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.CHARACTER_WON_SCREEN);
				}

				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.TREASURE_CAVE_PRIZES_WON, 1);
			}
			else if (m_bHasWatchedVideo)
			{
				cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.LOOT_CAVE_SECOND_LOSS_SCREEN);
			}
			else
			{
				cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.LOOT_CAVE_LOSS_SCREEN);
			}

			break;

		case eState.EXIT :

			cAnalyticsManager.GetInstance().LogTreasureCave();

			// Resets the saved count of games played since the last treasure cave.
			cSaveDataComponent_Player.GetInstance().GetSaveData().ResetGamesPlayedSinceTreasureCave();

			cAudioManager.GetInstance().StopSound(cAudioManager.eSound.CHEST_SHAKE);

			// Returns to the next stage of an active run, otherwise to the title screen.
			if (cMasterManager.GetInstance().m_GameManager.IsRunActive())
			{
				cMasterManager.GetInstance().m_DifficultyManager.GoToNextStage();
			}
			else
			{
				cMasterManager.GetInstance().m_GameManager.TransitionToState( cGameManager.eState.TITLE_SCREEN );
			}

			break;
		}

		if (m_HUD != null)
		{
			m_HUD.UpdatePauseButtonVisibility();
		}
	}

	/////////////////////////////////////////////////////////
	//	UpdateState
	/////////////////////////////////////////////////////////
	private void UpdateState()
	{
		switch (m_State)
		{
		case eState.START :

			// Is the UI transitioning?
			if (!cMasterManager.GetInstance().m_UIManager.IsTransitioning() && m_fTimer > 0.0f)
			{
				// The timer pauses during UI transitions. With 0.5 it needs half a second of
				// non-transitioning frames, then it is clamped to 0 so this branch stops.
				m_fTimer -= Time.deltaTime;
				if (m_fTimer <= 0.0f)
				{
					m_fTimer = 0.0f;

					// Queue next state once we have faded in
					SetState( eState.PIRATE_LORD_INTRO );
				}
			}

			break;

		case eState.PIRATE_LORD_INTRO :

			// Has the pirate lord reached his idle anim yet?
			AnimatorStateInfo Result = m_PirateLordAnimator.GetCurrentAnimatorStateInfo(0);
			// Advances once layer 0 of the pirate lord animator is in its idle state, so the intro
			// has finished.
			if (Result.IsName("pirate_lord_idle"))
			{
				SetState( eState.INTRO_CARRY_PRIZE );
			}

			break;

		case eState.INTRO_CARRY_PRIZE :

			AnimatorStateInfo result = m_SkeletonAnimator.GetCurrentAnimatorStateInfo(0);
			if (result.IsName("Treasure_Cave_skeleton"))
			{
				AnimatorStateInfo result2 = m_SkeletonAnimator.GetCurrentAnimatorStateInfo(0);
				// Advances when the skeleton clip is past 65% of its length and layer 0 is not
				// blending.
				if (result2.normalizedTime > 0.65f && !m_SkeletonAnimator.IsInTransition(0))
				{
					SetState( eState.SHUFFLE );
				}
			}
			
			break;

		case eState.SHUFFLE:
			// SHUFFLE lasts one frame. Its animation and sounds keep going while PLAYER_INTRO
			// waits.
			SetState( eState.PLAYER_INTRO );
			break;

		case eState.PLAYER_INTRO :

			if (m_bResetPlayerHeight)
			{
				Vector3 NewPos = m_PlayerHolder.transform.localPosition;
				NewPos.y = 0.0f;
				m_PlayerHolder.transform.localPosition = NewPos;

				m_bResetPlayerHeight = false;
			}

			// Waits for both the player's idle state and the end of the chest shuffle before
			// choosing is allowed.
			if (m_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")
			    && !m_ChestsAnim.IsPlaying("TreasureCave_chest_shuffle")) {
				SetState (eState.SELECTING_CHEST);
				// Restarts the looping shake sound that SHUFFLE stopped, for the selection phase.
				cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_SHAKE,null,true,true);
			}

			break;

		case eState.SELECTING_CHEST :


			// Select one chest
			break;

		case eState.OPENING_CHEST :

			// Counts down the two seconds set when OPENING_CHEST was entered, then shows the
			// result.
			if (m_fTimer > 0.0f)
			{
				m_fTimer -= Time.deltaTime;
				if (m_fTimer <= 0.0f)
				{
					SetState( eState.RESULT );
				}
			}

			break;

		case eState.RESULT :
			break;

		case eState.EXIT :
			break;
		}
	}

	/////////////////////////////////////////////////////////
	//	GetState
	/////////////////////////////////////////////////////////
	public eState GetState()
	{
		return m_State;
	}

	/////////////////////////////////////////////////////////
	//	TappedAChest
	/////////////////////////////////////////////////////////
	public void TappedAChest( int index )
	{
		// Taps count only while selecting. Rejecting the previous index stops the same chest being
		// opened again on the retry after a video.
		if (m_State == eState.SELECTING_CHEST && index != m_PreviousChestIndex)
		{
			m_PreviousChestIndex = index;
			SetState( eState.OPENING_CHEST );
		}
	}

	/////////////////////////////////////////////////////////
	//	OpenChest
	/////////////////////////////////////////////////////////
	public bool OpenChest()
	{
		// What is the chance to unlock a character?
		bool bSuccess = false;

		// Float draw between 0 and 100, compared with a percent chance below.
		float RandomChance = UnityEngine.Random.Range(0.0f, 100.0f);

		float ChanceToBase = !m_bHasWatchedVideo ? m_ChanceToUnlockCharacter : m_ChanceToUnlockCharacterAfterVideo;

		bool bForceSuccess = false;

		// An active cave tutorial always wins.
		if (cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive( cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE )) 
		{
			bForceSuccess = true;
		}


		// Saved plus temporary video counts. WatchedVideoSuccess adds to the temporary count
		// before the retry, so a first video ever (saved 0, temporary 1) sums to 1 and forces a
		// win.
		if (m_bHasWatchedVideo && cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.TREASURE_CAVE_VIDEOS_WATCHED, cSaveDataComponent_Stats.eStatType.SAVE_STAT) + cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.TREASURE_CAVE_VIDEOS_WATCHED, cSaveDataComponent_Stats.eStatType.TEMP_STAT) == 1)
		{
			bForceSuccess = true;
		}


		if (RandomChance <= ChanceToBase || bForceSuccess)
		{
			bSuccess = true;
		}

		if (!bSuccess)
		{
			// Losses are recorded only below the limit. With 5, losses climb 0 to 5, and the sixth
			// failed roll sees 5 <= 5 and wins instead.
			if (m_NumberOfFailsBeforeForceSuccess > 0.0f && m_NumberOfFailsBeforeForceSuccess <= cSaveDataComponent_Player.GetInstance().GetSaveData().GetTreasureCaveLosses())
			{
				bSuccess = true;
			}
			else
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseTreasureCaveLosses();
			}
		}

		if (bSuccess)
		{
			// Duplicate and new prizes get different win sounds, chosen by whether the prize is
			// already unlocked.
			cAudioManager.GetInstance().TryPlaySound(m_PrizeItem.m_Unlocked ? cAudioManager.eSound.GACHA_PRIZE_DUPLICATE : cAudioManager.eSound.GACHA_PRIZE_SUCCESS, null, true, true);
			m_PrizeAnimator.SetTrigger("Treasure_Cave_pirate_rise");

			Vector3 newPos = m_PrizeHolder.transform.localPosition;

			// Chest index 0, 1 and 2 map to x = -2, 0 and 2, so the prize rises from the opened
			// chest. Any other index keeps the current x.
			if (m_PreviousChestIndex == 0)
			{
				newPos.x = -2.0f;
			}
			else if (m_PreviousChestIndex == 1)
			{
				newPos.x = 0.0f;
			}
			else if (m_PreviousChestIndex == 2)
			{
				newPos.x =  2.0f;
			}

			m_PrizeHolder.transform.localPosition = newPos; 

			// Any win, forced or rolled, clears the loss streak.
			cSaveDataComponent_Player.GetInstance().GetSaveData().ResetTreasureCaveLosses();
		}

		return bSuccess;
	}

	/////////////////////////////////////////////////////////
	//	WatchedVideoSuccess
	/////////////////////////////////////////////////////////
	public void WatchedVideoSuccess()
	{
		m_bHasWatchedVideo = true;

		// Counted before the retry so that OpenChest's first-video check includes this video.
		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.TREASURE_CAVE_VIDEOS_WATCHED, 1);

		// Go back to the chest selection
		SetState( eState.SELECTING_CHEST );
	}

	
	/////////////////////////////////////////////////////////
	//	TriggerPlayerAnim
	/////////////////////////////////////////////////////////
	public void TriggerPlayerAnim( ePlayerAnims anim )
	{
		// The holder is activated on every trigger. The flag set afterwards lets the PLAYER_INTRO
		// update reset its height.
		m_PlayerHolder.SetActive( true );

		switch (anim)
		{
		case ePlayerAnims.RUN_IN :
			m_PlayerAnimator.SetTrigger("Treasure_Cave_player");
			break;

		case ePlayerAnims.HAPPY :
			m_PlayerAnimator.SetTrigger("celebrate_flip");
			break;

		case ePlayerAnims.SAD :
			m_PlayerAnimator.SetTrigger("Treasure_Cave_player_sad");
			break;
		}

		m_bResetPlayerHeight = true;
	}

	/////////////////////////////////////////////////////////
	//	TriggerPirateLordAnim
	/////////////////////////////////////////////////////////
	public void TriggerPirateLordAnim( ePirateLordAnims anim )
	{
		// Missing pirate lord animator makes every trigger a no-op.
		if (m_PirateLordAnimator == null)
		{
			return;
		}

		switch (anim)
		{
		case ePirateLordAnims.HAPPY :
			m_PirateLordAnimator.SetTrigger("Happy");
			break;
			
		case ePirateLordAnims.SAD :
			m_PirateLordAnimator.SetTrigger("Sad");
			break;

		case ePirateLordAnims.SHUFFLE :
			m_PirateLordAnimator.SetTrigger("Shuffle");
			break;
		}
	}

	/////////////////////////////////////////////////////////
	//	SetupHighScoreIndicator
	/////////////////////////////////////////////////////////
	private void SetupHighScoreIndicator()
	{
		// Hides the game manager's high score indicator when it exists.
		GameObject Indicator = cMasterManager.GetInstance().m_GameManager.m_HighScoreIndicator;
		if (Indicator != null)
		{
			Indicator.SetActive(false);
		}
	}

	/////////////////////////////////////////////////////////
	//	HasWatchedAVideo
	/////////////////////////////////////////////////////////
	public bool HasWatchedAVideo()
	{
		return m_bHasWatchedVideo;
	}	

	/////////////////////////////////////////////////////////
	//	HasWonAPrize
	/////////////////////////////////////////////////////////
	public bool HasWonAPrize()
	{
		return m_bSuccess;
	}
	
	/////////////////////////////////////////////////////////
	//	GetPrizeType
	/////////////////////////////////////////////////////////
	public string GetPrizeType()
	{
		if (HasWonAPrize())
		{
			// Uses the flag fixed at prize selection, so the answer does not depend on m_Unlocked
			// after RESULT grants the character.
			return (!m_bDuplicateCharacter ? "Character" : "Duplicate Character");
		}
		
		return "None";
	}
}
