/*
 * Walks the player to the character awarded by the tutorial, explains the unlock, and then hands
 * over to the captain tutorial. The awarded character is looked up once in AdditionalAwake from a
 * configured ID and reused by every later step. SetState does each step's UI work on entry. Update
 * leaves START once the character select page is active and not transitioning, and leaves the
 * scroll step after a 1.5 second timer. The unlock message waits for ContinuePressed, and END
 * reports completion, resets to NONE and then activates the captain tutorial.
 */
using UnityEngine;
using System;
using I2.Loc;

public class cCharacterSelectTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START,
		SCROLL_TO_UNLOCKED_PLAYER,
		SHOW_UNLOCKED_CHARACTER_MESSAGE,
		END
	}
	
	
	private eState 							m_State;
	private float 							m_fTimer;
	/// <summary>
	/// Character given to the player by this tutorial, resolved in AdditionalAwake; the scroll,
	/// message and END steps read its ID and set.
	/// </summary>
	private cCharacterManager.cCharacterItem m_FirstPrize;
	

	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT;

		// Resolved once here rather than per step, so a change to the configured ID after awake is
		// not picked up by this tutorial.
		m_FirstPrize = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID( cMasterManager.GetInstance().m_TweakablesManager.m_TutorialCharacterAwardedSoomlaID );
	}
	

	/// <summary>
	/// Unlike the captain tutorial, this one has no prerequisite: any unfinished run starts at
	/// START. If the player is already on the character select screen, Update advances on the first
	/// frame it sees the page settled.
	/// </summary>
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
		// Moves to the next step by enum order; for example, START (1) becomes
		// SCROLL_TO_UNLOCKED_PLAYER (2).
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
				// START shows an intro popup plus the character select button; the page check in
				// Update, not the button itself, moves the tutorial on.
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( ScriptLocalization.Tutorial_CharacterSelect.ForceInTitle, ScriptLocalization.Tutorial_CharacterSelect.ForceIn, true, false);
				cMasterManager.GetInstance().m_TutorialManager.ShowCharacterSelectButton(true);
			}
			break;
			
			case eState.SCROLL_TO_UNLOCKED_PLAYER:
			{
				LogTelemetry("SCROLL_TO_CHARACTER");
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, true);
				
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.ScrollToCharacter( m_FirstPrize.m_SoomlaID );
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetHighlightTutorialCharacter( m_FirstPrize.m_SoomlaID, true );
				
				m_fTimer = 1.5f;
			}
			break;
			
			case eState.SHOW_UNLOCKED_CHARACTER_MESSAGE:
			{
				LogTelemetry("SHOW_CHARACTER_MESSAGE");
				cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive( cInputManager.InputBlocker.Tutorial, false); 
				// The character select button stays visible through the scroll and is removed only
				// when the unlock message appears.
				cMasterManager.GetInstance().m_TutorialManager.ShowCharacterSelectButton(false);
				
				String sTitle   = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock1Title;
				String sDescription = ScriptLocalization.Tutorial_CharacterSelect.CharacterUnlock1;
				
				// Both the title and the description get the character name in place of
				// [CharacterName]; the description also gets the set name.
				sTitle = sTitle.Replace("[CharacterName]", cMasterManager.GetInstance().m_CharacterManager.GetCharacterName(m_FirstPrize.m_SoomlaID) );
				sDescription = sDescription.Replace("[CharacterName]", cMasterManager.GetInstance().m_CharacterManager.GetCharacterName(m_FirstPrize.m_SoomlaID) );
				sDescription = sDescription.Replace("[SetName]", cMasterManager.GetInstance().m_CharacterManager.GetSetName(m_FirstPrize.m_Set) );
				
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( sTitle, sDescription, true, true);
			}
			break;
			
			case eState.END:
			{
				LogTelemetry("DISMISSED_FINAL_MESSAGE");
				// The highlight added in the scroll step stays on through the message and is
				// removed only here.
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetHighlightTutorialCharacter( m_FirstPrize.m_SoomlaID, false );
				cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen.SetCanScroll( true );
				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();
				// Resets to NONE before activating the next tutorial, so this one already reports
				// inactive when the captain tutorial is activated.
				SetState(eState.NONE);
				
				//***** start next tutorial ******
				cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial( cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN );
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
				if ( cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.CHARACTER_SELECT_SCREEN) &&
				     !cMasterManager.GetInstance().m_UIManager.IsTransitioning() )
				{
					ProgressTutorial();
				}
			}
			break;

			case eState.SHOW_UNLOCKED_CHARACTER_MESSAGE: {} break;

			case eState.SCROLL_TO_UNLOCKED_PLAYER:
			{
				// Same countdown as the other scroll steps: subtract the frame time each frame,
				// then clamp to 0 and advance.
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
			
			case eState.END: {} break;
			case eState.NONE: {} break;
		
		}
	}

}
