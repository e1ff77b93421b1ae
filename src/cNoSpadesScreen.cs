/*
 * When shown, pulses the spade display and shows the reward amount of the FreeSpades ad location.
 */
using UnityEngine;
using TMPro;

public class cNoSpadesScreen : MonoBehaviour
{
    public TextMeshProUGUI m_VideoSpadesAmount;

    private void OnEnable()
    {
        cMasterManager.GetInstance().m_SpadeDisplay.Pulse();
        m_VideoSpadesAmount.SetText(AdFrameworkInterface.GetInstance().GetRewardValueForLocation("FreeSpades").ToString());
    }
}
