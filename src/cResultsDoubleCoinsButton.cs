/*
 * Results-screen button that offers to double the earned coins through a video ad. Pressing it
 * only starts the ad request. SetCoinsDoubled is the step that doubles the count-up, records the
 * stat and hides the button.
 */
using UnityEngine;

public class cResultsDoubleCoinsButton : MonoBehaviour
{
	//--------------------------------------------------
	// Variables.
	//--------------------------------------------------
	private static cResultsDoubleCoinsButton m_Instance;

	public cResultsCountUp m_CoinsCountup;
	public GameObject m_ButtonHolder;
	public GameObject m_DoubleText;

	private bool m_bCoinsDoubled;

	void Awake()
	{
		//If we have a duplicate of this singleton, destroy it.
		if (m_Instance)
		{
			DestroyImmediate(gameObject);
			return;
		}

		m_Instance = this;
	}

	void OnDestroy()
	{
		// Only the registered instance clears the static, so a destroyed duplicate leaves it
		// intact.
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public static cResultsDoubleCoinsButton GetInstance()
	{
		return m_Instance;
	}

	void OnEnable()
	{
		m_bCoinsDoubled = false;

		ShowButton(true);
	}

	public void ButtonPress()
	{
		// Once the coins are doubled, further presses do nothing until the next OnEnable clears
		// the flag.
		if (!m_bCoinsDoubled)
		{
			cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP);
			cMasterManager.GetInstance().m_CoinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.RESULTS_COINS_DOUBLED, m_DoubleText.transform);
			cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo(cVideoAdsManager.eAdType.DOUBLE_RESULTS_COINS,
				cMasterManager.GetInstance().m_GameManager.m_State,
				cPage.ePage.NOT_SET);
		}
	}

	public void SetCoinsDoubled()
	{
		m_bCoinsDoubled = true;
		m_CoinsCountup.DoubleCoins();

		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.DOUBLED_RESULTS_COINS, 1);

		//Hide Button
		ShowButton(false);
	}

	public void ShowButton(bool visible)
	{
		if (m_DoubleText != null)
		{
			// The double text and the button are always shown opposite each other.
			m_DoubleText.SetActive(!visible);
		}

		if (m_ButtonHolder != null)
		{
			m_ButtonHolder.SetActive(visible);
		}
	}
}
