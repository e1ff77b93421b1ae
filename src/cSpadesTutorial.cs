/*
 * Sends the player to the spades shop: a popup and a shop button appear, and once the popup is
 * dismissed the tutorial waits for the shop page. While it waits, the coin store button flag on
 * the shop page is cleared, and it is set again when the page is reached. Transitions follow enum
 * order through ProgressTutorial. ContinuePressed leaves START, and Update leaves WAIT_FOR_SCREEN
 * once the page is active and not transitioning.
 */
using UnityEngine;
using I2.Loc;

public class cSpadesTutorial : cTutorial
{
	public enum eState
	{
		NONE,
		START, 
		WAIT_FOR_SCREEN,
		END
	}

	
	private eState 	m_State;
	
	
	protected override void AdditionalAwake ()
	{
		m_TutorialType = cTutorialManager.eTutorialIndex.TUTORIAL_SPADES;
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
		// For example, START (1) becomes WAIT_FOR_SCREEN (2), and that becomes END (3), which
		// drops to NONE.
		SetState( m_State+1 );
	}
	
	
	private void SetState(eState state)
	{
		m_State = state;
		
		switch (m_State)
		{
			case eState.START:
			{
				cMasterManager.GetInstance().m_TutorialManager.SetPopupTutorialScreenText( ScriptLocalization.Tutorial_Spades.Title, ScriptLocalization.Tutorial_Spades.Description, true, false);
				cMasterManager.GetInstance().m_TutorialManager.ShowSpadesShopButton(true);		
				LogTelemetry("START");
			}
			break;
			
			case eState.WAIT_FOR_SCREEN:
			{
				LogTelemetry("DISMISSED_POPUP");
				// The flag is changed and UpdateCurrencyDisplays is then called on the same page;
				// END repeats the pair with the flag set back to true.
				cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.SPADES_SHOP_SCREEN).m_bShowCoinStoreButton = false;
				cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.SPADES_SHOP_SCREEN).UpdateCurrencyDisplays();
				cMasterManager.GetInstance().m_TutorialManager.HidePopupScreen();
				cMasterManager.GetInstance().m_TutorialManager.ShowSpadesShopButton(false);		
				
			}
			break;

			case eState.END:
			{
				// The finger is reset to the origin before it is hidden.
				cMasterManager.GetInstance().m_TutorialManager.SetFingerPosition(new Vector3(0.0f, 0.0f, 0.0f));
				LogTelemetry("SPADE_SHOP ENTERED");
				cMasterManager.GetInstance().m_TutorialManager.HideFinger();
				cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.SPADES_SHOP_SCREEN).m_bShowCoinStoreButton = true;
				cMasterManager.GetInstance().m_UIManager.TryGetPage(cPage.ePage.SPADES_SHOP_SCREEN).UpdateCurrencyDisplays();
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
			case eState.WAIT_FOR_SCREEN:
			{
				// Advances only when the shop page is active and no UI transition is running,
				// checked every frame while waiting.
				if ( cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.SPADES_SHOP_SCREEN) && 
				     !cMasterManager.GetInstance().m_UIManager.IsTransitioning() )
				{
					ProgressTutorial();
				}
			}
			break;
			
			case eState.START: {} break;
			case eState.END: {} break;
			case eState.NONE: {} break;
		}
	}

}
