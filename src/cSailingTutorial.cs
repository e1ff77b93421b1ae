/*
 * Teaches dodging in the sailing mode by putting the player in a tutorial state and showing a
 * left-right swipe prompt. StartTutorial enters WAIT_FOR_OBSTACLE directly, skipping START, and
 * nothing happens until ProgressTutorial or ContinuePressed moves it to WAIT_FOR_USER_TO_DODGE.
 * The next such call finishes the tutorial: END hides the finger, returns the player to sailing
 * and starts pickup and obstacle spawning.
 */
using UnityEngine;

public class cSailingTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START,
		WAIT_FOR_OBSTACLE,
		WAIT_FOR_USER_TO_DODGE,
		END
	}

	private eState 							m_State;
	

	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_SAILING;
	}
	
	
	public override bool StartTutorial()
	{
		if (!HasCompletedTutorial())
		{
			SetState(eState.WAIT_FOR_OBSTACLE);
			return true;
		}
		
		return false;
	}
	
	public override bool IsTutorialActive()
	{
		return m_State != eState.NONE;
	}
	
	public override void ProgressTutorial()
	{
		// Uses explicit transitions rather than enum arithmetic; in NONE the call does nothing.
		switch (m_State)
		{
			case eState.START: SetState(eState.WAIT_FOR_OBSTACLE); break;
			case eState.WAIT_FOR_OBSTACLE: SetState(eState.WAIT_FOR_USER_TO_DODGE); break;
			case eState.WAIT_FOR_USER_TO_DODGE: SetState(eState.END); break;			
		}
	}
	
	public override void ContinuePressed ()
	{
		ProgressTutorial();
	}
	
	
	private void SetState(eState state)
	{
		m_State = state;
		
		switch (m_State)
		{
			case eState.START: 
			{
				LogTelemetry("START");
			}
			break;
			
			case eState.WAIT_FOR_OBSTACLE:
			{

			}
			break;
			
			case eState.WAIT_FOR_USER_TO_DODGE:
			{
				LogTelemetry("WAITING_FOR_SWIPE");
				// Puts the player manager in its TUTORIAL state while the swipe prompt is shown;
				// END switches it back to SAILING.
				cSailing_PlayerManager.GetInstance().SetState(cSailing_PlayerManager.eState.TUTORIAL);
				cMasterManager.GetInstance().m_TutorialManager.ShowFinger("SwipeLeftRight", true);		
			}
			break;
			
			case eState.END:
			{
				LogTelemetry("PLAYER_SWIPED");
				// The state is reset to NONE first, so the tutorial already reports inactive
				// before completion is reported and spawning starts.
				SetState(eState.NONE);
				cMasterManager.GetInstance().m_TutorialManager.HideFinger();		
				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();
				cSailing_PlayerManager.GetInstance().SetState(cSailing_PlayerManager.eState.SAILING);

				// Pickup and obstacle spawning start only after the player has been put back in
				// SAILING.
				cSailing_PickupManager.GetInstance().StartSpawning();
				cSailing_ObstacleManager.GetInstance().StartSpawning();				
			}
			break;
			
			case eState.NONE: {} break;
		}
	}
	
	private void Update()
	{
		switch (m_State)
		{
			case eState.START: {} break;
			case eState.WAIT_FOR_OBSTACLE: {} break;
			case eState.WAIT_FOR_USER_TO_DODGE: {} break;
			case eState.END: {} break;
			case eState.NONE: {} break;
		}
	}
}
