using UnityEngine;
using ElneRex.Store;

/// <summary>
/// Rewarded videos: asks the ad framework for a video at the ad type's location and, once it is watched, gives
/// that reward, hides the page it was asked from and moves the game to the follow-on state.
/// </summary>
public class cVideoAdsManager : MonoBehaviour
{
	public enum eAdType
	{
		CONTINUE,
		DISABLE_ADS,
		DOUBLE_FREE_GIFT,
		DOUBLE_RESULTS_COINS,
		FREE_COINS,
		FREE_SPADES,
		OPEN_ANOTHER_CHEST
	}

	// Ad location of each eAdType, in the enum's order.
	static readonly string[] m_Locations = { "Continue", "DisableAds", "DoubleFreeGift", "DoubleResultsCoins", "FreeCoins", "FreeSpades", "OpenAnotherChest" };

	void Awake()
	{
		cMasterManager.GetInstance().m_VideoAdsManager = this;
	}

	/// <summary>
	/// followOnState NONE (or the current state) stays in the state; returnPage NOT_SET hides no page. Nothing
	/// changes when the video is unavailable or not watched to the end.
	/// </summary>
	public void AttemptToWatchVideo(eAdType type, cGameManager.eState followOnState, cPage.ePage returnPage)
	{
		string location = m_Locations[(int)type];

		if (!AdFrameworkInterface.GetInstance().IsRewardedVideoAvailable(location))
		{
			cAnalyticsManager.GetInstance().LogVideoUnavailable(location);
			VideoFailed(type);
			return;
		}

		// Cleared by the input manager once the advert is gone.
		cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive(cInputManager.InputBlocker.AdFramework, true);

		AdFrameworkInterface.GetInstance().ShowRewardedVideo(location, bWatched => OnVideoFinished(type, location, bWatched, followOnState, returnPage));
	}

	void OnVideoFinished(eAdType type, string location, bool bWatched, cGameManager.eState followOnState, cPage.ePage returnPage)
	{
		if (!bWatched)
		{
			cAnalyticsManager.GetInstance().LogVideoNotComplete(location);
			VideoFailed(type);
			return;
		}

		cAnalyticsManager.GetInstance().LogVideoWatched(location);

		if (returnPage != cPage.ePage.NOT_SET)
		{
			cMasterManager.GetInstance().m_UIManager.HidePage(returnPage);
		}

		GiveReward(type, location);

		cGameManager gameManager = cMasterManager.GetInstance().m_GameManager;
		if (followOnState != cGameManager.eState.NONE && followOnState != gameManager.m_State)
		{
			gameManager.StartState(followOnState);
		}
	}

	void GiveReward(eAdType type, string location)
	{
		cMasterManager master = cMasterManager.GetInstance();

		switch (type)
		{
			case eAdType.CONTINUE:
				// The continue itself is the follow-on state CONTINUE_GAME.
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.VIDEO_CONTINUE, 1);
				break;

			case eAdType.DISABLE_ADS:
				// The video takes the interstitial's place.
				cAnalyticsManager.GetInstance().LogAdvertRemovalScreen(cAnalyticsManager.eAdvertRemoval.Video);
				break;

			case eAdType.DOUBLE_FREE_GIFT:
				master.m_FreeGiftManager.m_FreeGiftScreen.AdvertSeen(true);
				break;

			case eAdType.DOUBLE_RESULTS_COINS:
				{
					// The coin display was readied by the button; the run's coins, committed when the results
					// page opened, are given once more.
					int coins = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT);
					master.m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.RESULTS_COINS_DOUBLED, coins);
					cResultsDoubleCoinsButton.GetInstance().SetCoinsDoubled();
				}
				break;

			case eAdType.FREE_COINS:
				master.m_CoinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.FREE_COIN_VIDEO_AD);
				master.m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.FREE_COIN_VIDEO_AD, AdFrameworkInterface.GetInstance().GetRewardValueForLocation(location));
				break;

			case eAdType.FREE_SPADES:
				master.m_XMTSManager.m_bWatchedAVideo = true;
				cFatStoreManager.GetInstance().GiveItemForFree(FatStore.SPADES_CURRENCY_ITEM_ID, AdFrameworkInterface.GetInstance().GetRewardValueForLocation(location), "Video " + location);
				break;

			case eAdType.OPEN_ANOTHER_CHEST:
				cTreasureCaveManager.GetInstance().WatchedVideoSuccess();
				break;
		}
	}

	void VideoFailed(eAdType type)
	{
		// The free-gift screen waits on the answer to make its buttons usable again.
		if (type == eAdType.DOUBLE_FREE_GIFT)
		{
			cMasterManager.GetInstance().m_FreeGiftManager.m_FreeGiftScreen.AdvertSeen(false);
		}
	}
}
