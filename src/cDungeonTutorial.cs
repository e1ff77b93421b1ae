/*
 * Guides the first dungeon moves with finger prompts for a tap, a right swipe and a left swipe,
 * and logs each stage. Update does nothing, so every step past TAP_TO_MOVE is advanced from
 * outside through ProgressTutorial or ContinuePressed. Both of those move to the next enum value.
 * Entering WAIT_FOR_XMTS tops up a currency when needed and immediately advances again to
 * COLLECT_XMTS_PRIZE.
 */
using UnityEngine;
using I2.Loc;

using ElneRex.Store;

public class cDungeonTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		TAP_TO_MOVE,
		WAIT_FOR_RIGHT_SWIPE,
		WAIT_TILL_AT_SECOND_BLOCK,
		WAIT_FOR_LEFT_SWIPE,
		WAIT_TO_GET_TO_XMTS,
		WAIT_FOR_XMTS,
		COLLECT_XMTS_PRIZE,
		END
	}
	
	private eState 							m_State;

	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON;
	}
	
	
	public override bool StartTutorial()
	{
		if (!HasCompletedTutorial())
		{
			SetState(eState.TAP_TO_MOVE);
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
			case eState.TAP_TO_MOVE:
			{
				cMasterManager.GetInstance().m_TutorialManager.ShowFinger("Tap", true);		
				// Killing through the dungeon camera is turned off from the first step of the
				// tutorial.
				cDungeon_Camera.GetInstance().SetCanKill(false);
				LogTelemetry("START");
			}
			break;
			
			case eState.WAIT_FOR_RIGHT_SWIPE:
			{
				cMasterManager.GetInstance().m_TutorialManager.ShowFinger("SwipeRight", true);			
				LogTelemetry("WAITING_FOR_SWIPE_RIGHT");
			}
			break;
			
			case eState.WAIT_TILL_AT_SECOND_BLOCK:
			{
				LogTelemetry("FINISHED_SWIPING_RIGHT");
				// The finger is hidden after the right swipe, and the left swipe step shows no
				// finger prompt of its own.
				cMasterManager.GetInstance().m_TutorialManager.HideFinger();				
			}
			break;
			
			case eState.WAIT_FOR_LEFT_SWIPE:
			{
				LogTelemetry("WAITING_FOR_LEFT_SWIPE");
			}
			break;
			
			case eState.WAIT_TO_GET_TO_XMTS:
			{
				LogTelemetry("FINISHED_SWIPING_LEFT");
			}
			break;
			
			case eState.WAIT_FOR_XMTS:
			{
				LogTelemetry("SHOW_XMTS_MESSAGE");
				
				// If the player cannot afford XMTS_OPEN_GOOD, one unit of that currency is granted
				// for free; otherwise nothing is given.
				if ( !cFatStoreManager.GetInstance().CanAffordItem(FatStore.XMTS_OPEN_GOOD) )
				{
					cMasterManager.GetInstance().m_StoreManager.GiveItemForFree("currency_spades", 1, "Dungeon Tutorial", false);
				}
				
				// Advances within the same SetState call, so WAIT_FOR_XMTS never persists; its log
				// entry is followed at once by COLLECT_XMTS_PRIZE's.
				ProgressTutorial();
			}
			break;
			
			case eState.COLLECT_XMTS_PRIZE:
			{
				LogTelemetry("COLLECTED XMTS_PRIZE");
			}
			break;
			
			
			case eState.END:
			{
				LogTelemetry("LEFT_XMTS");
				cMasterManager.GetInstance().m_TutorialManager.TutorialComplete();
				SetState(eState.NONE);
			}
			break;
			
			case eState.NONE: {} break;
		}
	}
	
	private void Update()
	{
	}
	
}
