using UnityEngine;
using TMPro;

/// <summary>
/// Plain balance counter for one store currency, refreshed by cUIManager: at once, or a moment
/// after a purchase so the store has settled the balance.
/// </summary>
public class cGemsDisplay : MonoBehaviour
{
	public string			m_CurrencySoomlaID = "currency_coins";
	public TextMeshProUGUI	m_ValueText;
	public float			m_fPurchaseRefreshDelay = 0.5f;

	private float			m_fRefreshTimer;

	void Awake()
	{
		cMasterManager.GetInstance().m_UIManager.RegisterGemsDisplay(this);
	}

	void OnEnable()
	{
		RefreshWithoutDelay();
	}

	void Update()
	{
		if (m_fRefreshTimer > 0.0f)
		{
			m_fRefreshTimer -= Time.deltaTime;
			if (m_fRefreshTimer <= 0.0f)
			{
				RefreshWithoutDelay();
			}
		}
	}

	public void RefreshWithoutDelay()
	{
		m_fRefreshTimer = 0.0f;
		m_ValueText.SetText("{0}", cMasterManager.GetInstance().m_StoreManager.GetItemBalance(m_CurrencySoomlaID));
	}

	public void RefreshAfterPurchase()
	{
		m_fRefreshTimer = m_fPurchaseRefreshDelay;
	}
}
