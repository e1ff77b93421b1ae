using UnityEngine;
using TMPro;

/// <summary>
/// A text kept up to date by type: types with a game value recompute it each Update, and any type
/// can be set from outside through cUIManager.UpdateText.
/// </summary>
public class cTextUpdater : MonoBehaviour, IAwake
{
	public enum eText
	{
		NOT_SET = 0,
		HIGH_SCORE,			// Saved best score.
		PREVIOUS_SCORE,		// Score of the run that just ended.
		CONTINUE_COST,		// Coins for the next continue; the cost grows with continues used.
		COMPLETED_RUNS,		// Lifetime completed runs.
	}

	public eText	m_Text = eText.NOT_SET;
	public bool		m_bRefreshOnPageTransition = true;

	private TextMeshProUGUI	m_Label;
	private string			m_CurrentValue;

	public void OnAwake()
	{
		// Only typed texts are reachable through cUIManager; one per type.
		if (m_Text != eText.NOT_SET)
		{
			cMasterManager.GetInstance().m_UIManager.RegisterText(m_Text, this);
		}
	}

	/// <summary>
	/// Public so a page can force a refresh as it shows.
	/// </summary>
	public void Update()
	{
		string value = GetValue();

		// Types without a game value keep whatever was last set.
		if (value != null)
		{
			UpdateText(value);
		}
	}

	public void UpdateText(string value)
	{
		if (value == m_CurrentValue)
		{
			return;
		}

		if (m_Label == null)
		{
			m_Label = GetComponent<TextMeshProUGUI>();
		}

		m_CurrentValue = value;
		m_Label.SetText(value);
	}

	private string GetValue()
	{
		switch (m_Text)
		{
			case eText.HIGH_SCORE:
				return cSaveDataComponent_Player.GetInstance().GetSaveData().GetHighScore().ToString();

			case eText.PREVIOUS_SCORE:
				return cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT).ToString();

			case eText.CONTINUE_COST:
				{
					// Same sum as the CONTINUE_SCREEN_BUY button charges.
					int cost = (int)cMasterManager.GetInstance().m_StoreManager.GetItemCostAsDouble("bp_continue_for_coins");
					cost *= cMasterManager.GetInstance().m_GameManager.GetContinuesUsed() + 1;
					return cost.ToString();
				}

			case eText.COMPLETED_RUNS:
				return cSaveDataComponent_Stats.GetInstance().GetNumberOfCompletedRuns().ToString();
		}

		return null;
	}
}
