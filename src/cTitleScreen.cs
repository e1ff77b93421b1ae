/*
 * Title screen controller. It hides the debug buttons, registers with the tutorial manager and
 * shows menu buttons according to tutorial progress. Each frame it shows tap-to-play only when the
 * title is the only active page and no transition is running. It also hides the gameplay page if
 * both pages are active at once.
 */
using UnityEngine;


public class cTitleScreen : MonoBehaviour
{
	public GameObject m_DebugButtons;
	public GameObject m_FreeGiftButton;
	public GameObject m_CharacterSelectButton;
	public GameObject m_FacebookButton;
	public GameObject m_NoAdsButton;
	public GameObject m_TapToPlayHolder;

	void Awake()
	{
		m_DebugButtons.SetActive(false);
		cMasterManager.GetInstance().m_TutorialManager.RegisterTitleScreen(this);
	}

	void OnEnable()
	{
		this.UpdateButtonVisability();
	}

	public void UpdateButtonVisability()
	{
		// Facebook and no-ads buttons appear once the character select tutorial is complete.
		m_FacebookButton.SetActive(cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT));
		m_NoAdsButton.SetActive(cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT));

		// Character select also stays hidden while the captain tutorial is active.
		m_CharacterSelectButton.SetActive(cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT) && !cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN));
		m_FreeGiftButton.SetActive(cMasterManager.GetInstance().m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT));
	}

	void Update()
	{
		bool makeTapToPlayButtonVisible = false;
		if (!cMasterManager.GetInstance().m_UIManager.IsTransitioning() &&
				cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN) &&
				cMasterManager.GetInstance().m_UIManager.GetActivePageCount() == 1)
		{
			makeTapToPlayButtonVisible = true;
		}

		m_TapToPlayHolder.SetActive(makeTapToPlayButtonVisible);

		//Safeguard against Gameplay and Title active at the same time (when cancelling video, RESULTS -> TITLE)
		if (!cMasterManager.GetInstance().m_UIManager.IsTransitioning() &&
				cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN) &&
				cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.GAMEPLAY_SCREEN))
		{
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.GAMEPLAY_SCREEN);
		}
	}
}
