/*
 * A dungeon run driven as a state machine. Awake registers the singleton and looks up the HUD.
 * Start calls Restart, which resets counters and the camera, player and set singletons, then shows
 * the intro, or goes straight to playing when the game manager reports an active run. SetState
 * runs entry actions for the new state, which may depend on the old one, then zeroes the shared
 * timer and stores the state. Update drives the timed moves: dying to dead, reward to completing
 * once the camera stops zooming, completing to complete, and continue to playing.
 */
using UnityEngine;

public class cDungeon_Manager : cDungeon_Input
{
	public enum eState
	{
		STATE_INTRO,
		STATE_XMTS,
		STATE_PLAYING,
		STATE_DYING,
		STATE_DEAD,
		STATE_RUNNING,
		STATE_REWARD,
		STATE_COMPLETING,
		STATE_COMPLETE,
		STATE_CONTINUE,
		STATE_TUTORIAL_PAUSED
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so GetInstance returns null outside that span.
	/// </summary>
	private static cDungeon_Manager ms_Instance = null;

	public float m_ResultsScreenDelay;
	public float m_ContinueTime;

	private float				m_fTimer;
	
	private float				m_fCurrentScore;
	private int					m_Score;

	private int					m_CoinsCollected;

	private eDungeonReward m_CurrentReward;
	private int m_CurrentRewardAmount;

	private float				m_fChestTimer;

	private eState				m_State;

	private cHUDScreen			m_HUD;
	private cDungeon_Chest		m_DungeonChest;

	/// <summary>
	/// Static, so it outlives this component, and the title voice-over plays only while it is still
	/// false.
	/// </summary>
	private static bool			ms_bPlayedTitleVO;

	/// <summary>
	/// Read from the tutorial manager on a normal intro-to-playing start. When it is true, death
	/// leads to a continue instead of TryToContinue.
	/// </summary>
	private bool m_bInDungeonTutorial;

	// Use this for initialization
	public override void Awake()
	{
		base.Awake();

		ms_Instance = this;

		// When the page is missing, m_HUD stays null and SetState skips the pause-button refresh.
		cPage HUDPage = cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.GAMEPLAY_SCREEN);
		if(HUDPage != null)
		{
			m_HUD = HUDPage.gameObject.GetComponentInChildren<cHUDScreen>(true);
		}

		// Mute jump-jump sound during minigame intro
		cAudioManager.GetInstance().DisableListener();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		ms_Instance = null;

		cAudioManager.GetInstance().StopAmbient();
		cAudioManager.GetInstance().ResetIngameSoundModifiers();
	}

	public static cDungeon_Manager GetInstance()
	{
		return(ms_Instance);
	}

	void Start()
	{
		Restart();
	}

	public void Restart()
	{
		SetState(eState.STATE_INTRO);

		m_Score = 0;
		m_CoinsCollected = 0;
		m_fTimer = (0.0f);

		cDungeon_Camera.GetInstance().Restart();
		cDungeon_PlayerController.GetInstance().Restart();

		cDungeon_SetManager.GetInstance().Restart();

		// Entering PLAYING from INTRO here takes the normal-start branch, but skips the camera
		// zoom-out and start voice-over because the run is already active.
		if(cMasterManager.GetInstance().m_GameManager.IsRunActive())
		{
            SetState(eState.STATE_PLAYING);

            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
        }
    }

	// Update is called once per frame
	void Update()
	{
		switch(m_State)
		{
			case eState.STATE_INTRO:
			{
				break;
			}
			case eState.STATE_PLAYING:
			{
                break;
            }
            case eState.STATE_XMTS:
            {

                break;
            }
            case eState.STATE_DYING:
			{
				// SetState zeroed m_fTimer, so this counts time since dying began.
				m_fTimer += Time.deltaTime;
				if(m_fTimer >= m_ResultsScreenDelay)
				{
					SetState(eState.STATE_DEAD);
				}
				break;
			}
			case eState.STATE_DEAD:
			{

				break;
			}
			case eState.STATE_REWARD:
			{
				if(!cDungeon_Camera.GetInstance().IsZooming())
				{
					SetState(eState.STATE_COMPLETING);
				}
				break;
			}
			case eState.STATE_COMPLETING:
			{
				// Set to 1.2 on entering COMPLETING, it crosses zero once, so GiveEndReward runs
				// once and the timer then stays non-positive.
				if(m_fChestTimer > 0.0f)
				{
					m_fChestTimer -= Time.deltaTime;
					if(m_fChestTimer <= 0.0f)
					{
						GiveEndReward();
					}
				}

				m_fTimer += Time.deltaTime;
				// With m_ResultsScreenDelay 2, COMPLETE follows 3 seconds after entering
				// COMPLETING, and the reward comes at 1.2 seconds.
				if(m_fTimer >= m_ResultsScreenDelay + 1.0f)
				{
					SetState(eState.STATE_COMPLETE);
				}
				break;
			}
			case eState.STATE_COMPLETE:
			{
				break;
			}
			case eState.STATE_CONTINUE:
			{
				m_fTimer += Time.deltaTime;
				if(m_fTimer >= m_ContinueTime)
				{
					SetState(eState.STATE_PLAYING);
				}
				break;
			}
			case eState.STATE_TUTORIAL_PAUSED:
			{
                break;
            }
		}
    }

	public override void OnTapUp(Vector2 position)
	{
		// Taps are ignored while the UI is transitioning.
		if(!cMasterManager.GetInstance().m_UIManager.IsTransitioning())
		{
			if (cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.PAUSE_SCREEN))
			{
				cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.PAUSE_SCREEN);
				cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.RESUME_PLAY_SCREEN);
			}
			else if(position.y < Screen.height * 0.9f && position.y > Screen.height * 0.15f && //If not tapping over buttons
					cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN) && cMasterManager.GetInstance().m_UIManager.GetActivePageCount(false) == 1)
			{
				// Reached only for a tap between 15% and 90% of screen height while the title
				// screen is the only active page. With a height of 1000, y must lie between 150
				// and 900.
				cMasterManager.GetInstance().m_GameManager.StartGame(false);
			}
		}
	}

	public void StartGame()
	{
		// Only INTRO reacts, so calls in any other state, including repeats, do nothing.
		switch(m_State)
		{
			case eState.STATE_INTRO:
			{
				SetState(eState.STATE_PLAYING);

                cMasterManager.GetInstance().m_GameManager.TryToggleReplayKitRecording(true);
				break;
			}
        }
	}

    public int GetScore()
	{
		return(m_Score);
	}

	/// <summary>
	/// Only the whole-number gain is added to m_Score and to the stat, and m_Score never decreases.
	/// Example: m_Score 10, fScore 12.7 gives m_Score 12 and a stat increase of 2.
	/// </summary>
	public void SetScore(float fScore)
	{
		m_fCurrentScore = fScore;

		if((int)m_fCurrentScore > m_Score)
		{
			float fDeltaScore = (int)m_fCurrentScore - m_Score;
			m_Score += (int)fDeltaScore;
			cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, fDeltaScore);
		}
	}

	public int GetCoinsCollected()
	{
		return (m_CoinsCollected);
	}

	public void OnCoinCollect()
	{
		++m_CoinsCollected;
	}

	public eState GetState()
	{
		return(m_State);
	}

	public bool IsRunning()
	{
		// True for PLAYING and RUNNING only.
		return(m_State == eState.STATE_PLAYING || m_State == eState.STATE_RUNNING);
	}

	public void SetState(eState State)
	{
		// Captured before anything changes, because entry actions below branch on the transition's
		// origin.
		eState OldState = m_State;

		switch(State)
		{
			case eState.STATE_INTRO:
			{
                switch (cMasterManager.GetInstance().m_GameManager.m_DungeonEnvironment)
                {
                    case eDungeonEnvironments.AZTEC:
                        cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.DUNGEON, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);
                        break;
                    case eDungeonEnvironments.ISLAND:
						// The integer Range excludes its maximum, so this yields 0 or 1 and picks
						// each island ambient half the time.
						if(UnityEngine.Random.Range(0,2) == 0){
							cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.ISLAND, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);
						} else {
							cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.ISLAND_2, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);
						}
						
                        break;
                    case eDungeonEnvironments.DECK:
                        cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.DECK, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);
                        break;
                }

                cMasterManager.GetInstance().m_GameManager.OnTitleScreenReady();

				//Play the Title VO
				if(!ms_bPlayedTitleVO)
				{
					cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.TITLE_SCREEN);	
					ms_bPlayedTitleVO = true;
				}
				break;
			}
			case eState.STATE_PLAYING:
			{
				if(OldState == eState.STATE_INTRO) //Normal start
				{
					m_bInDungeonTutorial = cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON);

					cDungeon_PlayerController.GetInstance ().Play();

					// The zoom-out and start voice-over happen only when no run is active yet, and
					// SetRunActive then marks one active.
					if(!cMasterManager.GetInstance().m_GameManager.IsRunActive())
					{
						cDungeon_Camera.GetInstance().ZoomOutAtStart();
						cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.GAME_START);
					}
					cMasterManager.GetInstance().m_GameManager.SetRunActive(true);
				}
				else if(OldState == eState.STATE_CONTINUE) //Continue
				{
					cDungeon_PlayerController.GetInstance().OnContinue();
					// If m_State changed during OnContinue, State takes that value so the
					// assignment below keeps it rather than PLAYING.
					if(OldState != m_State)
					{
						State = m_State;
					}
				}
				break;
			}
			case eState.STATE_XMTS:
			{

				break;
			}
			case eState.STATE_DYING:
			{

				break;
			}
			case eState.STATE_DEAD:
			{
				// In the tutorial, death turns straight into a continue. The return stops this
				// call from overwriting the CONTINUE state and timer that the nested call already
				// stored.
				if (m_bInDungeonTutorial)
				{
					SetState(eState.STATE_CONTINUE);
					return;
				}

				cMasterManager.GetInstance().m_GameManager.TryToContinue();
				break;
			}
			case eState.STATE_RUNNING:
			{
				cDungeon_PlayerController.GetInstance().ClearMovementQueue();
				cDungeon_PlayerController.GetInstance().QueueMovement(eDirection.DIRECTION_FORWARDS);
				cDungeon_Camera.GetInstance().ZoomInToTreasure();
				break;
			}
			case eState.STATE_REWARD:
			{
				cDungeon_PlayerController.GetInstance().ClearMovementQueue();
				break;
			}
			case eState.STATE_COMPLETING:
			{
				cDungeon_PlayerController.GetInstance().Celebrate();

				int maps = cMasterManager.GetInstance().m_StoreManager.GetItemBalance("currency_maps");
				// The current map balance is passed in, and the returned reward type and the
				// amount filled through ref are kept for GiveEndReward.
				m_CurrentReward = cMasterManager.GetInstance().m_DifficultyManager.GetDungeonReward(ref m_CurrentRewardAmount, maps);

				//send message to chest
				if (m_DungeonChest != null)
				{
					m_DungeonChest.Open(m_CurrentReward, m_CurrentRewardAmount);
				}
				
				m_fChestTimer = 1.2f;
				break;
			}
			case eState.STATE_COMPLETE:
			{
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.DUNGEONS_COMPLETED, 1);

				cMasterManager.GetInstance().m_DifficultyManager.StageComplete();
				cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.STAGE_COMPLETE);
				break;
			}
			case eState.STATE_CONTINUE:
			{
				cDungeon_PlayerController.GetInstance().Continue();
				cDungeon_Camera.GetInstance().OnContinue();
				break;
			}
			case eState.STATE_TUTORIAL_PAUSED:
			{
                break;
            }
        }

		// Every transition zeroes the shared timer, so DYING, COMPLETING and CONTINUE each measure
		// from their own entry.
		m_fTimer = 0.0f;
		m_State = State;

		if (m_HUD != null)
		{
			m_HUD.UpdatePauseButtonVisibility();
		}
	}

	public float GetCurrentStateProgress()
	{
		// In DYING, with m_ResultsScreenDelay 2 and m_fTimer 0.5, this returns 0.25. States
		// without a timed exit return 0.
		switch(m_State)
		{
			case eState.STATE_DYING:			return m_fTimer / m_ResultsScreenDelay;
			case eState.STATE_CONTINUE:			return m_fTimer / m_ContinueTime;
			default:							return 0.0f;
		}
	}

	public bool IsTutorialStage()
	{
		return m_bInDungeonTutorial;
	}

	public void GiveEndReward()
	{
		// Type and amount were chosen when COMPLETING was entered. Any other reward value grants
		// nothing.
		switch (m_CurrentReward)
		{
			case eDungeonReward.COINS:
			{
				cMasterManager.GetInstance().m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.XMTS_REWARD, m_CurrentRewardAmount);
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, m_CurrentRewardAmount);
				break;
			}
			case eDungeonReward.SCORE:
			{
				// This adds straight to m_Score and bypasses SetScore. With m_Score 100 and a
				// reward of 50 it becomes 150, and a later SetScore(120) then adds nothing.
				m_Score += m_CurrentRewardAmount;
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, m_CurrentRewardAmount);
				break;
			}
			case eDungeonReward.MAP_FRAGMENTS:
            {
				// An amount of 5 becomes 3, and the capped value is written back into
				// m_CurrentRewardAmount.
				m_CurrentRewardAmount = Mathf.Min(m_CurrentRewardAmount, 3);
				cTapesDisplay.IncreaseLockerKeysCollected("Dungeon Reward", m_CurrentRewardAmount, false);
                break;
			}
		}
	}

	public void SetChest(cDungeon_Chest chest)
	{
		// A null chest is allowed, and entering COMPLETING then skips opening it.
		m_DungeonChest = chest;
	}
}
