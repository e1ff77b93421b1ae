using UnityEngine;

/// <summary>
/// The limited-time free-coins offer (LIMITED_TIME_OFFER_SCREEN): offered back on the title screen
/// once every m_GamesBetweenOffers games; watching its video goes through cVideoAdsManager
/// (FREE_COINS, then cGameManager's FREE_COINS_SUCCESS).
/// </summary>
public class cFreeGemsManager : MonoBehaviour
{
	public int		m_GamesBetweenOffers = 5;

	private int		m_GamesSinceOffer;

	private void Awake()
	{
		cMasterManager.GetInstance().m_FreeGemsManager = this;
	}

	/// <summary>
	/// Counts a finished game and shows the offer when its turn has come; true when shown.
	/// </summary>
	public bool TryShowPopup()
	{
		m_GamesSinceOffer++;
		if (m_GamesSinceOffer < m_GamesBetweenOffers)
		{
			return false;
		}

		m_GamesSinceOffer = 0;
		cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.LIMITED_TIME_OFFER_SCREEN);
		return true;
	}

	/// <summary>
	/// FREE_COINS_LEAVE: close the offer and go back to the title screen.
	/// </summary>
	public void LeavePopup()
	{
		cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.LIMITED_TIME_OFFER_SCREEN);
		cMasterManager.GetInstance().m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN);
	}
}
