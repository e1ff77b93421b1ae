/*
 * Drives the tutorial popup, which shows a title and body in either an upper or a lower panel,
 * along with optional action buttons. OnAwake registers the screen with the tutorial manager and
 * hides everything. Callers then set the text and switch each button on or off separately.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cTutorialPopupScreen : MonoBehaviour, IAwake
{
    public GameObject m_UpperPanel;
    public TextMeshProUGUI m_UpperTitleText;
    public TextMeshProUGUI m_UpperBodyText;

    public GameObject m_LowerPanel;
    public TextMeshProUGUI m_LowerTitleText;
    public TextMeshProUGUI m_LowerBodyText;

    public GameObject m_FreeGiftButton;
    public GameObject m_CharacterSelectButton;
    public GameObject m_ContinueButton;
    public GameObject m_SpadesShopButton;

    bool m_bUpperEnabled = true;
    bool m_bDoOnce = true;

    public void OnAwake()
    {
        cMasterManager.GetInstance().m_TutorialManager.RegisterTutorialScreen(this);
        HideAll();
    }

    private void Awake()
    {
    }

    public void HideAll()
    {
        // Hides both panels and three of the four buttons. The continue button keeps whatever
        // state it had.
        ShowFreeGiftButton(false);
        ShowCharacterSelectButton(false);
        m_UpperPanel.SetActive(false);
        m_LowerPanel.SetActive(false);
        m_SpadesShopButton.SetActive(false);
    }

    public void UpdateText(string title, string body, bool upper)
	{
        // Only one panel is shown at a time. The flag picks which panel gets the new text, and the
        // hidden panel keeps its old text.
        m_bUpperEnabled = upper;
        m_UpperPanel.SetActive(m_bUpperEnabled);
        m_LowerPanel.SetActive(!m_bUpperEnabled);
        if (m_bUpperEnabled)
        {
            m_UpperTitleText.SetText(title);
            m_UpperTitleText.SetText(title);
            m_UpperBodyText.SetText(body);
            // Makes TextMeshPro rebuild the upper body mesh now, so its layout reflects the new
            // text in this frame.
            m_UpperBodyText.ForceMeshUpdate();
        }
        else
        {
			m_LowerTitleText.SetText(title);
			m_LowerBodyText.SetText(body);
        }
	}

    public void ShowFreeGiftButton(bool show)
    {
        m_FreeGiftButton.SetActive(show);
    }

    public void ShowContinueButton(bool show)
    {
        m_ContinueButton.SetActive(show);
    }

    public void ShowCharacterSelectButton(bool show)
    {
        m_CharacterSelectButton.SetActive(show);
    }

    public void ShowSpadesShopButton(bool show)
    {
        m_SpadesShopButton.SetActive(show);
    }
}
