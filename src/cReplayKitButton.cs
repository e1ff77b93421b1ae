/*
 * Toggles a saved ReplayKit setting and shows an on or off icon to match. The icons follow the
 * saved value on enable, and a press does something only when ReplayKit is available.
 */
using UnityEngine;

public class cReplayKitButton : MonoBehaviour
{
    public GameObject m_IconOn;
    public GameObject m_IconOff;

    private bool m_bReplayKitEnabled;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        m_bReplayKitEnabled = cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT);
        UpdateIcons();
    }

    public void OnButtonPress()
    {
        if(ElneRex.FatApp.GetInstance().IsReplayKitAvailable())
        {
            // Re-reads the saved value so the toggle starts from the stored setting; turning it
            // off while recording stops the recording first.
            m_bReplayKitEnabled = cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT);
            if (m_bReplayKitEnabled == true && ElneRex.FatApp.GetInstance().IsReplayKitRecording())
            {
                ElneRex.FatApp.GetInstance().ReplayKitStopRecording();
            }

            m_bReplayKitEnabled = !m_bReplayKitEnabled;
            cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.BUTTON_PRESS, null, true, true, 1.0f);


            cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT, m_bReplayKitEnabled);
            UpdateIcons();
        }
    }

    /// <summary>
    /// Exactly one of the two icons is active at a time.
    /// </summary>
    private void UpdateIcons()
    {
        m_IconOn.gameObject.SetActive(m_bReplayKitEnabled);
        m_IconOff.gameObject.SetActive(!m_bReplayKitEnabled);
    }
}
