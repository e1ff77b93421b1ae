using UnityEngine;
using TMPro;

/// <summary>
/// In-game HUD on the GAMEPLAY_SCREEN page: the run score and the pause button, which shows only
/// while a mode is in a playable state and the game is not paused.
/// </summary>
public class cHUDScreen : MonoBehaviour, IAwake
{
	static cHUDScreen ms_Instance;

	public GameObject		m_PauseButton;
	public TextMeshProUGUI	m_ScoreText;

	private int				m_nShownScore = -1;
	private bool			m_bWasPaused;

	public void OnAwake()
	{
		ms_Instance = this;
	}

	void OnDestroy()
	{
		if (ms_Instance == this)
		{
			ms_Instance = null;
		}
	}

	public static cHUDScreen GetInstance()
	{
		return ms_Instance;
	}

	void OnEnable()
	{
		m_nShownScore = -1;
		UpdatePauseButtonVisibility();
	}

	void Update()
	{
		// Nothing refreshes the button when the pause screen is left, so a change of pause
		// state is picked up here.
		if (m_bWasPaused != (Time.timeScale <= 0.0f))
		{
			UpdatePauseButtonVisibility();
		}

		if (m_ScoreText != null && cSaveDataComponent_Stats.GetInstance() != null)
		{
			int score = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
			if (score != m_nShownScore)
			{
				m_nShownScore = score;
				m_ScoreText.SetText("{0}", score);
			}
		}
	}

	public void UpdatePauseButtonVisibility()
	{
		m_bWasPaused = Time.timeScale <= 0.0f;

		if (m_PauseButton != null)
		{
			m_PauseButton.SetActive(!m_bWasPaused && IsModePlaying());
		}
	}

	/// <summary>
	/// Pausing is offered while the dungeon runs, while sailing, and while a cave chest is being
	/// picked.
	/// </summary>
	private bool IsModePlaying()
	{
		if (cDungeon_Manager.GetInstance() != null && cDungeon_Manager.GetInstance().IsRunning())
		{
			return true;
		}

		if (cSailing_Manager.GetInstance() != null && cSailing_Manager.GetInstance().GetCurrentState() == cSailing_Manager.eState.STATE_SAILING)
		{
			return true;
		}

		if (cTreasureCaveManager.GetInstance() != null && cTreasureCaveManager.GetInstance().GetState() == cTreasureCaveManager.eState.SELECTING_CHEST)
		{
			return true;
		}

		return false;
	}
}
