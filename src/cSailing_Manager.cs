/*
 * Drives one sailing run as a state machine. SetState does each state's one-time entry work:
 * audio, tutorial, level timer, and starting or stopping the obstacle and pickup managers. Update
 * calls UpdateState every frame to advance timers and make the timed moves from intro to sailing
 * and from reached-end to results. The dying, died and resurrecting states have no per-frame work,
 * so leaving them needs SetState to be called from elsewhere. After each frame's state work, a
 * high-score marker is placed once, when the saved high score falls within the sea's spawn range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ElneRex;

public class cSailing_Manager : MonoBehaviour {
public enum eState
{
	STATE_INTRO = 0,
	STATE_SAILING,
	STATE_DYING,
	STATE_DIED,
	STATE_RESURRECTING,

	STATE_REACHED_END,

	STATE_RESULTS
};

/// <summary>
/// The single live instance, set in Awake and cleared in OnDestroy only by that same instance;
/// GetInstance returns null before Awake and after destruction.
/// </summary>
private static cSailing_Manager m_Instance;
[HideInInspector]
public float m_fLevelTimer;
/// <summary>
/// Extra time the level timer must run past zero before the end chunk is requested; with 0.5,
/// obstacles stop at 0 and the end is requested at -0.5.
/// </summary>
private float m_fEndTime = 0.5f;
/// <summary>
/// Chance from 0 to 1 of the death voice line when a continue is available; 0.5 plays it on about
/// half of such deaths.
/// </summary>
public float m_VODeathChance = 0.5f;

private cHUDScreen m_HUD;

private eState m_State;

private float m_fIntroTimer;
private float m_fOutroTimer;

private float m_fTutorialTimer;

private GameObject m_HighscoreIndicator;
/// <summary>
/// Makes the high-score marker one-shot; it is cleared only in Awake, so re-enabling this component
/// does not rearm it.
/// </summary>
private bool m_bHasSpawnedHighScoreIndicator;

void Awake()
{ 
	// A second manager logs an error and destroys its own GameObject, leaving the first instance
	// registered.
	if(m_Instance)
	{
		Debug.LogError("[cMasterManager] cMasterManager Awake() called twice!");
		DestroyImmediate(this.gameObject);
		return;
	}	
	m_Instance = this;

	cPage hudPage = cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.GAMEPLAY_SCREEN);
	if (hudPage != null)
	{
		// Passing true lets GetComponentInChildren find the HUD even while the gameplay page is
		// inactive.
		m_HUD = hudPage.gameObject.GetComponentInChildren<cHUDScreen>(true);
	}

	m_HighscoreIndicator = cMasterManager.GetInstance().m_GameManager.m_HighScoreIndicator;
	if (m_HighscoreIndicator != null)
	{
		// The marker stays hidden until TrySpawnHighScoreIndicator places it.
		m_HighscoreIndicator.SetActive(false);
	}

	m_bHasSpawnedHighScoreIndicator = false;
}

void OnEnable()
{
	// Each enable marks the run active and restarts from the intro, which rebuilds the sea and
	// reloads the level timer.
	cMasterManager.GetInstance().m_GameManager.SetRunActive(true);
	
	SetState(eState.STATE_INTRO);
}

void OnDestroy()
{
	// A duplicate destroyed in Awake leaves the live manager, and its audio, alone.
	if (m_Instance != this)
	{
		return;
	}
	m_Instance = null;
	cAudioManager.GetInstance().StopAmbient();
				
		cAudioManager.GetInstance().ResetIngameSoundModifiers();
}

static public cSailing_Manager GetInstance()
{
	return m_Instance;
}

void Update () 
{
	UpdateState();	
}

public void SetState(eState state)
{
	// The state is stored before the entry work, so calls made below and the next UpdateState see
	// the new state.
	m_State = state;

	switch(m_State)
	{
	case eState.STATE_INTRO:
		{
			cTapesDisplay.DecreaseLockerKeysCollected("Activating Sailing", 3);

			cAudioManager.GetInstance().ChangeAmbient(cAudioManager.eAmbient.SAILING, cAudioManager.eAmbientTransitionType.FADE_IN_OUT);

			// A 0.25 s delay is added only when recording was toggled on; otherwise the intro ends
			// on the first frame the map transition screen is gone.
			if (cMasterManager.GetInstance().m_GameManager.TryToggleReplayKitRecording(true))
			{
				m_fIntroTimer = 0.25f;
			}
			else
			{
				m_fIntroTimer = 0.0f;
			}

			cSailing_SeaManager.GetInstance().SetUpSea();

			// The tutorial timer is set only when the sailing tutorial activates; UpdateState
			// counts it down during sailing and then progresses that tutorial.
			if (cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING))
			{
				m_fTutorialTimer = 2.8f;
			}

			m_fLevelTimer = cMasterManager.GetInstance().m_DifficultyManager.GetSailingLevelTime();

			cSailing_PlayerManager.GetInstance().SetState(cSailing_PlayerManager.eState.INTRO);

			cAudioManager.GetInstance().PlayMusic(cAudioManager.eMusic.SAILING);
		}
		break;
	case eState.STATE_SAILING:
		{
			cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.START_SAILING);

			
			cSailing_PlayerManager.GetInstance().SetState(cSailing_PlayerManager.eState.SAILING);

			cSailing_ObstacleManager.GetInstance().StartSpawning();
			// Pickups start only when the sailing tutorial is not active; obstacles start either
			// way.
			if (!cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING))
			{
				cSailing_PickupManager.GetInstance().StartSpawning();
			}
		}
		break;
	case eState.STATE_DYING:
		{
			cSailing_ObstacleManager.GetInstance().StopSpawning( );
			cSailing_PickupManager.GetInstance().StopSpawning();

		}
		break;
	case eState.STATE_DIED:
		{
			// Until the treasure cave tutorial is complete, the game manager goes straight to its
			// continue state. After that, TryToContinue is always called, and because &&
			// short-circuits, the random roll happens only when it returns true.
			if(!cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE))
			{
				cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.CONTINUE_GAME);
			}

			else
			{			
				if (cMasterManager.GetInstance().m_GameManager.TryToContinue() && UnityEngine.Random.Range(0.0f, 1.0f) <= m_VODeathChance)
				{
					cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.OCCASIONAL_DEATH);
				}
			}
		}
		break;

	case eState.STATE_RESURRECTING:
		{
			cSailing_ObstacleManager.GetInstance().TriggerResurrection();
			cSailing_PlayerManager.GetInstance().SetState(cSailing_PlayerManager.eState.RESURRECTING);
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.PLAYER_RESURRECTION, null, true, true, 1f);
		}
		break;

	case eState.STATE_REACHED_END:
		{
			cSailing_ObstacleManager.GetInstance().StopSpawning();
			cSailing_PickupManager.GetInstance().StopSpawning();

			// Two seconds of outro, counted down in UpdateState before results are entered.
			m_fOutroTimer = 2.0f;

			cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.SAILING_COMPLETE);

			cAudioManager.GetInstance().StopMusic(true, 0.3f);
		}
		break;
	case eState.STATE_RESULTS:
		{
			// The completion stat and the difficulty stage are updated before SaveGame is called.
			cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.SAILING_COMPLETED);

			cMasterManager.GetInstance().m_DifficultyManager.StageComplete();

			ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();
		}
		break;
	}

	// Runs after every transition, when Awake found the HUD.
	if (m_HUD != null)
	{
		m_HUD.UpdatePauseButtonVisibility();
	}
}

public void UpdateState()
{
	switch(m_State)
	{
	case eState.STATE_INTRO:
		{
			// The intro countdown waits while the map transition screen is showing.
			if (!cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.MAP_TRANSITION_SCREEN))
			{
				if (m_fIntroTimer > 0.0f)
				{
					m_fIntroTimer -= Time.deltaTime;
				}

				// Checked apart from the decrement, so an intro timer that starts at zero moves to
				// sailing on that same frame.
				if (m_fIntroTimer <= 0.0f)
				{
					m_fIntroTimer = 0.0f;

					SetState(eState.STATE_SAILING);
					
					iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Warning);
				}
			}
		}
		break;
	case eState.STATE_SAILING:
		{
			if (m_fTutorialTimer > 0.0f)
			{
				m_fTutorialTimer -= Time.deltaTime;

				if (m_fTutorialTimer <= 0.0f)
				{
					cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING);
				}
			}
			
			// The level timer is frozen while the sailing tutorial is active.
			if (!cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING))
			{
				m_fLevelTimer -= Time.deltaTime;
			}

			// With m_fEndTime 0.5: at timer 0 the else branch stops obstacles; at -0.5 the end is
			// requested and the timer is reset to 0. PlaceEnd only sets the next chunk type, so
			// HasPlacedEndChunk stays false until the sea manager lays that chunk.
			if (!cSailing_SeaManager.GetInstance().HasPlacedEndChunk() && m_fLevelTimer + m_fEndTime <= 0.0f)
			{
				m_fLevelTimer = 0.0f;
				cSailing_SeaManager.GetInstance().PlaceEnd();
			}

			else if (cSailing_ObstacleManager.GetInstance().IsSpawning() && m_fLevelTimer <= 0.0f)
			{
				cSailing_ObstacleManager.GetInstance().StopSpawning();
			}
			

		}
		break;
	case eState.STATE_DYING:
		{

		}
		break;
	case eState.STATE_DIED:
		{

		}
		break;
	case eState.STATE_RESURRECTING:
		{

		}
		break;
	case eState.STATE_REACHED_END:
		{
			if (m_fOutroTimer > 0.0f)
			{
				m_fOutroTimer -= Time.deltaTime;

				if (m_fOutroTimer <= 0.0f)
				{
					m_fOutroTimer = 0.0f;

					// Results are entered on the frame the outro timer crosses zero.
					SetState(eState.STATE_RESULTS);
				}
			}
		}
		break;
	case eState.STATE_RESULTS:
		{

		}
		break;
	}

	// Runs every frame in every state, after that state's work.
	TrySpawnHighScoreIndicator();
}

public eState GetCurrentState()
{
	return m_State;
}

private void TrySpawnHighScoreIndicator()
{
      	if (!m_bHasSpawnedHighScoreIndicator)
      	{
          	// Score gained over the sea's spawn distance; for example, 30 units at 2 points per
          	// unit gives 60.
          	float distance = (cSailing_SeaManager.GetInstance().m_SpawnThingsZPos * cSailing_PlayerManager.GetInstance().m_fPointsUnitDistance);
          
          	if (m_HighscoreIndicator != null && !m_bHasSpawnedHighScoreIndicator)
          	{
              	int currentScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
              	int highScore = cSaveDataComponent_Player.GetInstance().GetSaveData().GetHighScore();
              
              	int scoreDif = highScore - currentScore;
              
              	// Example: high score 500 and current score 450 give a difference of 50, which is
              	// within 60, so the marker goes 50 / 2 = 25 units ahead of the player. A current
              	// score above the high score gives a negative difference, which also passes, so
              	// the offset is negative. A high score of 0 never spawns it.
              	if (scoreDif <= distance && highScore > 0)
              	{
              		SpawnHighScoreIndicator(scoreDif/cSailing_PlayerManager.GetInstance().m_fPointsUnitDistance);
              	}
          	}        
      	}
      	else 
		{
          	// Once spawned, the marker is hidden when the end chunk exists and the marker's z lies
          	// beyond m_EndChunkPos.z.
          	if (m_HighscoreIndicator.activeSelf && cSailing_SeaManager.GetInstance().HasPlacedEndChunk())
          	{
              	if (m_HighscoreIndicator.transform.position.z > cSailing_SeaManager.GetInstance().m_EndChunkPos.z)
              	{
              		m_HighscoreIndicator.SetActive(false);
              	}
          	}
		}
}

private void SpawnHighScoreIndicator(float distance)
{
	cSailing_SeaManager.eLane indicatorLane = cSailing_SeaManager.eLane.LEFT_EDGE;

	cSailing_ObstacleManager.GetInstance().SpawnedPickup(indicatorLane);

	// LEFT_EDGE is 0 and MIDDLE is 2, so the x offset is minus two lane widths.
	Vector3 spawnPos = new Vector3(cSailing_PlayerManager.GetInstance().m_fDistanceBetweenLanes * ((int)indicatorLane - (int)cSailing_SeaManager.eLane.MIDDLE), 
									0.0f, 
									cSailing_PlayerManager.GetInstance().GetZPosition() + distance);
	
	m_HighscoreIndicator.transform.position = spawnPos;

	m_HighscoreIndicator.SetActive(true);
	m_bHasSpawnedHighScoreIndicator = true;
}

}
