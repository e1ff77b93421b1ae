using UnityEngine;

/// <summary>
/// The resume page shown by a tap while paused: after a short countdown in real time it hides
/// itself and the game runs again, as PAUSE_CONTINUE does from the pause page.
/// </summary>
public class cResumePlayScreen : MonoBehaviour
{
	public float m_fResumeDelay = 1.0f;
	private float m_fTimer;

	void OnEnable()
	{
		m_fTimer = m_fResumeDelay;
	}

	void Update()
	{
		if (m_fTimer > 0.0f)
		{
			m_fTimer -= Time.unscaledDeltaTime;
			if (m_fTimer <= 0.0f)
			{
				cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.RESUME_PLAY_SCREEN);
				cAudioManager.GetInstance().PauseIngameSounds(false);
				Time.timeScale = 1;
				cHUDScreen.GetInstance().UpdatePauseButtonVisibility();
			}
		}
	}
}
