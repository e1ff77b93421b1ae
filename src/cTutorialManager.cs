/*
 * Runs at most one tutorial at a time, tracked in a single current slot, and registers itself with
 * the master manager on Awake. The tutorials are held in an array indexed by the tutorial enum.
 * The popup, finger and title screens register themselves later. Most popup and finger calls use
 * those screens without a null check, so they must be registered first. Progress, continue and
 * telemetry calls act only on the current tutorial. When the title screen is ready,
 * OnTitleScreenReady walks a configured order and starts the first eligible unfinished tutorial.
 */
using UnityEngine;
using System.Text;

//! Class used to manage all the current tutorials
public class cTutorialManager : MonoBehaviour 
{
	/// <summary>
	/// Each value except the last two indexes m_Tutorials. TUTORIAL_COUNT sizes that array, and
	/// TUTORIAL_NONE is -1 so it lies outside the array and marks an empty slot.
	/// </summary>
	public enum eTutorialIndex
	{
		TUTORIAL_DUNGEON,
		TUTORIAL_TREASURE_CAVE,
		TUTORIAL_SAILING,
		TUTORIAL_FREE_GIFT,
		TUTORIAL_CHARACTER_SELECT,
		TUTORIAL_SKELETON,
		TUTORIAL_SPADES,
		TUTORIAL_CAPTAIN,

		TUTORIAL_COUNT,
		TUTORIAL_NONE = -1,
	}
	
	//! Order in which tutorials are offered from the title screen
	public eTutorialIndex[]			m_TitleScreenTutorialOrder;
	
	private cTutorialPopupScreen	m_TutorialPopupScreen;
	private cTutorialFingerScreen	m_TutorialFingerScreen;
	private cTitleScreen			m_TitleScreen;
	
	//! Array of tutorials 
	public cTutorial[]			m_Tutorials = new cTutorial[(int)eTutorialIndex.TUTORIAL_COUNT];
	
	/// <summary>
	/// Holds TUTORIAL_NONE whenever no tutorial is running.
	/// </summary>
	private eTutorialIndex		m_CurrentTutorial = eTutorialIndex.TUTORIAL_NONE;
	
	void Awake()
	{
		cMasterManager.GetInstance().m_TutorialManager = this;
	}
	
	public void RegisterTitleScreen(cTitleScreen Screen)
	{
		m_TitleScreen = Screen;
	}
	
	/// <summary>
	/// The page is shown without hiding existing popup elements, and the text is updated only if a
	/// popup screen is registered. The continue button is shown unless the caller asks otherwise.
	/// </summary>
	public void SetPopupTutorialScreenText(string Title, string Description, bool Upper, bool ShowContinue = true)
	{
		ShowPopupTutorialScreen(false);
		if(m_TutorialPopupScreen != null)
			m_TutorialPopupScreen.UpdateText(Title, Description, Upper);
		
		ShowContinueButton(ShowContinue);
	}
	
	public void ShowPopupTutorialScreen(bool HideAll = false)
	{
		if(HideAll == true && m_TutorialPopupScreen != null)
			m_TutorialPopupScreen.HideAll();
		
		cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.TUTORIAL_POPUP_SCREEN);
	}
	
	public void HidePopupScreen()
	{
		cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TUTORIAL_POPUP_SCREEN);
	}
	
	/// <summary>
	/// This and the next three methods require RegisterTutorialScreen to have been called first.
	/// </summary>
	public void ShowFreeGiftButton(bool Show)
	{
		m_TutorialPopupScreen.ShowFreeGiftButton(Show);
	}
	
	public void ShowCharacterSelectButton(bool Show)
	{
		m_TutorialPopupScreen.ShowCharacterSelectButton(Show);
	}
	
	public void ShowSpadesShopButton(bool Show)
	{
		m_TutorialPopupScreen.ShowSpadesShopButton(Show);
	}
	
	public void ShowContinueButton(bool Show)
	{
		m_TutorialPopupScreen.ShowContinueButton(Show);
	}
	
	public bool ActivateTutorial(eTutorialIndex Index)
	{
		// StartTutorial is never called while another tutorial is running. The slot is current while
		// StartTutorial runs, so its START step is logged, and stays current only if it returns true.
		if(m_CurrentTutorial != eTutorialIndex.TUTORIAL_NONE)
			return false;
		
		m_CurrentTutorial = Index;
		// A tutorial that declines to start gives the slot back, so the call returns false and the
		// title screen is left untouched.
		if(m_Tutorials[(int)Index].StartTutorial() == true)
		{
			if(m_TitleScreen != null)
				m_TitleScreen.UpdateButtonVisability();
			
			return true;
		}
		m_CurrentTutorial = eTutorialIndex.TUTORIAL_NONE;
		return false;
	}
	
	public bool IsTutorialComplete(eTutorialIndex Index)
	{
		// A null array entry counts as not complete rather than failing.
		return m_Tutorials[(int)Index] != null && m_Tutorials[(int)Index].HasCompletedTutorial();
	}
	
	/// <summary>
	/// Calls for any tutorial other than the current one are ignored.
	/// </summary>
	public void ProgressTutorial(eTutorialIndex Index)
	{
		if(m_CurrentTutorial == Index)
			m_Tutorials[(int)m_CurrentTutorial].ProgressTutorial();
	}
	
	/// <summary>
	/// Requires a running tutorial, because the current slot is used as the array index and then
	/// cleared.
	/// </summary>
	public void TutorialComplete()
	{
		m_Tutorials[(int)m_CurrentTutorial].SetComplete();
		m_CurrentTutorial = eTutorialIndex.TUTORIAL_NONE;
	}
	
	/// <summary>
	/// Marks the given tutorial complete but leaves the current slot as it is, so a running
	/// tutorial stays active.
	/// </summary>
	public void TutorialComplete(eTutorialIndex Index)
	{
		m_Tutorials[(int)Index].SetComplete();
	}
	
	public bool IsTutorialActive()
	{
		return m_CurrentTutorial != eTutorialIndex.TUTORIAL_NONE;
	}
	
	public bool IsTutorialActive(eTutorialIndex Index)
	{
		return m_CurrentTutorial == Index;
	}
	
	public void RegisterTutorialScreen(cTutorialPopupScreen Screen)
	{
		m_TutorialPopupScreen = Screen;
	}
	
	public void RegisterFingerScreen(cTutorialFingerScreen Screen)
	{
		m_TutorialFingerScreen = Screen;
	}
	
	public void ContinuePressed()
	{
		// Pressing continue with no tutorial running does nothing. Otherwise the popup is hidden
		// before the tutorial advances.
		if(m_CurrentTutorial != eTutorialIndex.TUTORIAL_NONE)
		{
			HidePopupScreen();
			m_Tutorials[(int)m_CurrentTutorial].ProgressTutorial();
		}
	}
	
	public void ShowFinger(string Trigger, bool ShowBackground = true)
	{
		cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.TUTORIAL_FINGER_SCREEN);
		m_TutorialFingerScreen.ShowFinger(Trigger, ShowBackground);
	}
	
	public void HideFinger()
	{
		m_TutorialFingerScreen.HideFinger();
		// The background is switched off as well, since ShowFinger may have turned it on.
		m_TutorialFingerScreen.ShowBackground(false);
		cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.TUTORIAL_FINGER_SCREEN);
	}
	
	public void SetFingerPosition(Vector3 Pos)
	{
		m_TutorialFingerScreen.SetFingerPosition(Pos);
	}
	
	public void LogTelemetry(string Stage)
	{
		// For example, TUTORIAL_SKELETON with stage "START" logs "TUTORIAL_SKELETON_START".
		// Nothing is logged while no tutorial is current.
		if(m_CurrentTutorial != eTutorialIndex.TUTORIAL_NONE)
		{
			StringBuilder Builder = new StringBuilder();
			Builder.Append(m_CurrentTutorial.ToString());
			Builder.Append("_");
			Builder.Append(Stage);
			cAnalyticsManager.GetInstance().LogTutorial(Builder.ToString());
		}
	}
	
	//! Called when the title screen is ready, returns true if a tutorial was started
	public bool OnTitleScreenReady()
	{
		if(m_CurrentTutorial != eTutorialIndex.TUTORIAL_NONE)
			return false;
		
		// Completed entries are skipped, and the first unfinished one decides the result. An
		// unfinished dungeon or treasure cave tutorial ends the search without starting anything.
		// If the captain tutorial fails to start, the search moves on to the next entry.
		for(int i = 0; i < m_TitleScreenTutorialOrder . Length; ++ i)
		{
			eTutorialIndex Tutorial = m_TitleScreenTutorialOrder[i];
			if(IsTutorialComplete(Tutorial) == true)
				continue;
			
			if(Tutorial == eTutorialIndex.TUTORIAL_DUNGEON)
				return false;
			
			if(Tutorial == eTutorialIndex.TUTORIAL_TREASURE_CAVE)
				return false;
			
			if(Tutorial == eTutorialIndex.TUTORIAL_CAPTAIN)
			{
				if(ActivateTutorial(Tutorial) == true)
					return true;
				
				continue;
			}
			
			if(Tutorial == eTutorialIndex.TUTORIAL_SPADES)
			{
				// For example, 3 passed with a threshold of 5 returns false, and the entries after
				// spades are not tried.
				int PassedXmts = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PASSED_XMTS_UP, cSaveDataComponent_Stats.eStatType.SAVE_STAT);
				int Threshold = cMasterManager.GetInstance().m_TweakablesManager.m_iSpadesTutorialThreshold;
				if(PassedXmts < Threshold)
					return false;
			}
			
			// This returns true even if the tutorial declined to start, because the activation
			// result is not checked here.
			ActivateTutorial(Tutorial);
			return true;
		}
		return false;
	}
}
