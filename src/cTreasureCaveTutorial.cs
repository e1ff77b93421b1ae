/*
 * Shows a tap prompt for the treasure cave and ends when the prize is collected. ContinuePressed
 * or ProgressTutorial moves START to END, which hides the finger, reports completion and resets to
 * NONE. Update does nothing in any state.
 */
using UnityEngine;
using I2.Loc;

public class cTreasureCaveTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START, 
		END,
	}
	
	
	private eState 							m_State;
	
	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE;
	}
	
	
	public override bool StartTutorial()
	{
		if (!HasCompletedTutorial())
		{
			SetState(eState.START);
			return true;
		}
		
		return false;
	}
	
	public override void ContinuePressed ()
	{
		ProgressTutorial();
	}
	
	public override bool IsTutorialActive()
	{
		return m_State != eState.NONE;
	}
	
	public override void ProgressTutorial()
	{
		// Only START advances; in NONE the call is ignored.
		switch (m_State)
		{
			case eState.START: SetState(eState.END); break;
		}
	}
	
	
	private void SetState(eState state)
	{
		m_State = state;
		
		switch (m_State)
		{
			case eState.START: 
			{	
				cMasterManager.GetInstance().m_TutorialManager.ShowFinger("LootCaveTap", false);		
				LogTelemetry("START");			
			}
			break;
			
			case eState.END:
			{
				LogTelemetry("COLLECTED_PRIZE");
				cMasterManager.GetInstance().m_TutorialManager.HideFinger();

				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();
				// NONE is set last, after completion is reported, so IsTutorialActive returns
				// false once END has run.
				SetState(eState.NONE);
			}
			break;
			
			case eState.NONE: 
			{
			}
			break;
		}
	}
	
	private void Update ()
	{
		switch (m_State)
		{
			case eState.START: {} break;
			case eState.END: {} break;
			
			case eState.NONE:
			{
			}
			break;
		}
	}

}
