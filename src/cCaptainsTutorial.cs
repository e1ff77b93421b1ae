/*
 * Runs a timed, step-by-step tutorial on the character select screen that points the player to a
 * captain they can afford, and then to that captain's set. StartTutorial picks the captain once
 * and chooses the entry state. After that, each step is entered through SetState, which does all
 * of that step's UI work on entry. Update advances the waiting steps: START waits until the
 * character select page is active and not transitioning, and the two scroll steps wait out a 1.5
 * second timer. The message steps advance through ContinuePressed, and END marks the tutorial
 * complete and falls back to NONE.
 */
using UnityEngine;
using System;
using I2.Loc;

public class cCaptainsTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START, 
		SCROLL_TO_CAPTAIN,
		SHOW_CAPTAIN_MESSAGE,
		SCROLL_TO_PIRATES,
		SHOW_FINAL_MESSAGE,
		END
	}

	private eState 							m_State;
	private float 							m_fTimer;
	/// <summary>
	/// Captain chosen by StartTutorial; every step after START reads its ID and set from here, and
	/// StartTutorial only enters a state once this is non-null.
	/// </summary>
	private cCharacterManager.cCharacterItem m_Captain;

	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN;
	}
	
	
	/// <summary>
	/// Starts only when this tutorial is unfinished, the character select tutorial is complete and
	/// an affordable captain exists; otherwise it returns false and leaves the state unchanged. If
	/// the player is already on the character select screen, START is skipped and scrolling begins
	/// at once.
	/// </summary>
	public override bool StartTutorial()
	{
		if (!HasCompletedTutorial())
		{
			if ( cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT) )
			{
				m_Captain = cMasterManager.GetInstance().m_CharacterManager.CalculateIfCanAffordACaptain();
				if ( m_Captain != null )
				{
					if ( cMasterManager.GetInstance().m_UIManager.IsPageActive( cPage.ePage.CHARACTER_SELECT_SCREEN ) )
					{
						SetState (eState.SCROLL_TO_CAPTAIN);
					}
					else
					{
						SetState (eState.START);
					}
					return true;
				}
			}
		}
		
		return false;
	}
	
	public override bool IsTutorialActive()
	{
		return m_State != eState.NONE;
	}
	
	public override void ProgressTutorial()
	{
		// Relies on the enum order, since adding 1 moves to the next declared step. For example,
		// SCROLL_TO_CAPTAIN (2) becomes SHOW_CAPTAIN_MESSAGE (3), so new steps have to be declared
		// in the order they run.
		SetState( m_State+1 );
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
				// START opens the popup with the character select button and no continue button,
				// so the step is left only when Update sees the character select page.
				cMasterManager.GetInstance().m_TutorialManager.ShowPopupTutorialScreen(true);
				cMasterManager.GetInstance().m_TutorialManager.ShowCharacterSelectButton(true);
				cMasterManager.GetInstance().m_TutorialManager.ShowContinueButton(false);
			}
			break;

			case eState.SCROLL_TO_CAPTAIN:
			{
				cMasterManager.GetInstance().m_TutorialManager.ShowCharacterSelectButton(false);
				LogTelemetry("SCROLL_TO_CAPTAIN");
				// Input stays blocked while the screen scrolls and the captain is highlighted;
				// SHOW_CAPTAIN_MESSAGE unblocks it. The 1.5 second timer set below is counted down
				// in Update.
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, true);
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.ScrollToCharacter( m_Captain.m_SoomlaID );
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetHighlightTutorialCharacter( m_Captain.m_SoomlaID, true );
				
				m_fTimer = 1.5f;
			}
			break;
			
			case eState.SHOW_CAPTAIN_MESSAGE:
			{
				LogTelemetry("SHOW_CAPTAIN_MESSAGE");
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, false);
								
				String sTitle   = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock2Title;
				String sDescription = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock2;
				// Only [SetName] is substituted, with the captain's set name; the title is used as
				// it comes from localization.
				sDescription = sDescription.Replace("[SetName]", cMasterManager.GetInstance().m_CharacterManager.GetSetName(m_Captain.m_Set) );
				
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( sTitle, sDescription, true, true);
			}
			break;

			case eState.SCROLL_TO_PIRATES:
			{
				LogTelemetry("DISMISSED_CAPTAIN_MESSAGE");
				// Removes the highlight added in SCROLL_TO_CAPTAIN before scrolling to the
				// captain's set, again blocking input for a 1.5 second scroll.
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetHighlightTutorialCharacter( m_Captain.m_SoomlaID, false );
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, true);
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.ScrollToSet(m_Captain.m_Set);
				m_fTimer = 1.5f;
			}
			break;

			case eState.SHOW_FINAL_MESSAGE:
			{
				LogTelemetry("SHOW_SHIPS_MESSAGE");
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, false);

				String sTitle   = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock3Title;
				String sDescription = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock3;
				
				// Unlike the captain message, this title also gets the captain's name in place of
				// [CharacterName].
				sTitle = sTitle.Replace("[CharacterName]", cMasterManager.GetInstance().m_CharacterManager.GetCharacterName(m_Captain.m_SoomlaID) );
				sDescription = sDescription.Replace("[SetName]", cMasterManager.GetInstance().m_CharacterManager.GetSetName(m_Captain.m_Set) );

				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( sTitle, sDescription, false, true);			
			}
			break;

			case eState.END:
			{
				LogTelemetry("DISMISSED_FINAL_MESSAGE");
				// Scrolling on the character screen is re-enabled before completion is reported.
				// The state then drops straight to NONE, so IsTutorialActive returns false
				// afterwards.
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetCanScroll( true );		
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
				// Advances only once the character select page is active and no UI transition is
				// running; until then this check repeats every frame.
				if ( cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.CHARACTER_SELECT_SCREEN) && 
				     !cMasterManager.GetInstance().m_UIManager.IsTransitioning() )
				{
						ProgressTutorial();
				}
			}
			break;
			
			
			case eState.SCROLL_TO_CAPTAIN:
			case eState.SCROLL_TO_PIRATES:
			{
				// Counts the timer down once per frame. On the first frame it is at or below zero,
				// it is clamped to 0 and the tutorial advances, so a 1.5 second timer at 60 fps
				// advances about 90 frames later.
				if (m_fTimer > 0.0f)
				{
					m_fTimer -= Time.deltaTime;
				}
				else if (m_fTimer <= 0.0f)
				{
					m_fTimer = 0.0f;
					ProgressTutorial();
				}
			}
			break;
			
			case eState.SHOW_CAPTAIN_MESSAGE: {} break;
			case eState.SHOW_FINAL_MESSAGE: {} break;			
			case eState.END: {} break;
			case eState.NONE: {} break;
		}
	}
}
