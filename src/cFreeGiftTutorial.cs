/*
 * Leads the player into the free gift screen and waits for the gift to be collected. START zeroes
 * the free gift timer and shows a popup with the free gift button. Update switches to
 * COLLECT_PRIZE as soon as the free gift page is active. From there only an outside call to
 * ProgressTutorial reaches END, and ContinuePressed is ignored.
 */
using UnityEngine;
using I2.Loc;

public class cFreeGiftTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START, 
		COLLECT_PRIZE,
		END
	}

	
	private eState 							m_State;
	
	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT;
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
		// Only COLLECT_PRIZE responds and calls in any other state are ignored, so START is left
		// only through the page check in Update.
		switch (m_State)
		{
			case eState.COLLECT_PRIZE: SetState(eState.END); break;
		}
	}

	public override void ContinuePressed ()
	{			
	}

	
	private void SetState(eState state)
	{
		m_State = state;
		
		switch (m_State)
		{
			case eState.START:
			{
				LogTelemetry("START");
				cMasterManager.GetInstance().m_FreeGiftManager.SetTimeRemainingToZero();
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( ScriptLocalization.Tutorial_FreeGift.Title, ScriptLocalization.Tutorial_FreeGift.Description, true, false);
				cMasterManager.GetInstance().m_TutorialManager.ShowFreeGiftButton(true);
			}
			break;
			
			case eState.COLLECT_PRIZE:
			{
				LogTelemetry("ENTERED_FREE_GIFT");
				cMasterManager.GetInstance().m_TutorialManager.ShowFreeGiftButton(false);
				// The popup is hidden once the free gift screen is reached, leaving the player on
				// that screen until ProgressTutorial is called.
				cMasterManager.GetInstance().m_TutorialManager.HidePopupScreen();
			}
			break;

			case eState.END:
			{
				LogTelemetry("COLLECTED_FREE_GIFT");	
				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();
				SetState(eState.NONE);
			}
			break;
			
			case eState.NONE: {} break;
		}
	}
	
	private void Update()
	{
		switch (m_State)
		{
			case eState.START:
			{
				// Unlike the other page checks in these tutorials, this one does not wait for the
				// UI transition to finish.
				if ( cMasterManager.GetInstance().m_UIManager.IsPageActive( cPage.ePage.FREE_GIFT_SCREEN ) )
				{
					SetState( eState.COLLECT_PRIZE );
				}
			}
			break;
						
			case eState.COLLECT_PRIZE: {} break;
			case eState.END: {} break;
			case eState.NONE: {} break;
		}
	}

}
