/*
 * Maps the saved quality level onto a three-step slider on wake, and sends the slider's step to
 * the master manager when SetNewQuality is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class cQualitySlider : MonoBehaviour
{
    public Slider m_Slider;

    private void Awake()
    {
        // A missing key reads as 0, and clamping to 0..2 keeps out-of-range saved values inside
        // the three handled steps.
        int iPrefsQuality = PlayerPrefs.GetInt("prefs_key_quality_level");
        cMasterManager.eQuality eQuality = (cMasterManager.eQuality)Mathf.Clamp(iPrefsQuality, 0, 2);
        switch (eQuality)
        {
            case cMasterManager.eQuality.LOW:
                m_Slider.value = 0.0f;
                break;
            case cMasterManager.eQuality.MEDIUM:
                m_Slider.value = 1.0f;
                break;
            case cMasterManager.eQuality.HIGH:
                m_Slider.value = 2.0f;
                break;
            default:
                m_Slider.value = 2.0f;
                break;
        }
    }

    public void SetNewQuality()
    {
        if(m_Slider != null)
        {
            // The cast truncates, so 1.7 gives step 1 and MEDIUM; any value outside 0 to 2 falls
            // back to HIGH, as in Awake.
            switch ((int)m_Slider.value)
            {
                case 0:
                    cMasterManager.GetInstance().SetQualityLevel(cMasterManager.eQuality.LOW);
                    break;
                case 1:
                    cMasterManager.GetInstance().SetQualityLevel(cMasterManager.eQuality.MEDIUM);
                    break;
                case 2:
                    cMasterManager.GetInstance().SetQualityLevel(cMasterManager.eQuality.HIGH);
                    break;
                default:
                    cMasterManager.GetInstance().SetQualityLevel(cMasterManager.eQuality.HIGH);
                    break;
            }
        }
    }
}
