/*
 * Shows a single popup explaining skeletons and, when a dungeon manager exists, holds the dungeon
 * in its tutorial-paused state until the popup is dismissed. ContinuePressed and ProgressTutorial
 * both move START to END. END marks completion, resumes play and returns to NONE, and Update has
 * no work in any state.
 */
using UnityEngine;
using I2.Loc;

public class cSkeletonTutorial : cTutorial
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
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_SKELETON;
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
	
	public override bool IsTutorialActive()
	{
		return m_State != eState.NONE;
	}
	
	public override void ProgressTutorial()
	{
		switch (m_State)
		{
			// Only START advances; calls after completion are ignored because the state is already
			// NONE.
			case eState.START: SetState(eState.END); break;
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
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText(ScriptLocalization.Tutorial_Skeleton.Title, ScriptLocalization.Tutorial_Skeleton.Description, true, true); 

				// Pauses the dungeon only if one exists; END resumes it the same way.
				if (cDungeon_Manager.GetInstance() != null)
					cDungeon_Manager.GetInstance().SetState(cDungeon_Manager.eState.STATE_TUTORIAL_PAUSED);
			}
			break;
			

			case eState.END:
			{
				LogTelemetry("POPUP_DISMISSED");
				// Completion is reported before the dungeon is set back to playing.
				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();

				if (cDungeon_Manager.GetInstance() != null)
					cDungeon_Manager.GetInstance().SetState(cDungeon_Manager.eState.STATE_PLAYING);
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
