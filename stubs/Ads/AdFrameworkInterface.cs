// Stand-in for the ad SDK's facade (AdFrameworkInterface): an interstitial shows nothing (printed); a rewarded video is reported watched at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFrameworkInterface
{
	static AdFrameworkInterface s_Instance;

	// Rewards the ad dashboard would configure per rewarded-video location.
	static readonly Dictionary<string, int> s_RewardValues = new Dictionary<string, int>
	{
		{ "FreeSpades", 1 },
		{ "FreeCoins", 50 },
	};

	public static AdFrameworkInterface GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new AdFrameworkInterface();
		}
		return s_Instance;
	}

	/// <summary>
	/// An advert is on screen.
	/// </summary>
	public bool IsActive()
	{
		return AdFrameworkManager.GetInstance().IsActive();
	}

	/// <summary>
	/// Seconds left during which interstitials are held back; none here.
	/// </summary>
	public int GetInterstitialBlockTime()
	{
		return 0;
	}

	public int GetRewardValueForLocation(string location)
	{
		int value;
		return s_RewardValues.TryGetValue(location, out value) ? value : 0;
	}

	public bool IsRewardedVideoAvailable(string location)
	{
		return true;
	}

	/// <summary>
	/// Plays a rewarded video; onFinished(true) when it was watched to the end.
	/// </summary>
	public void ShowRewardedVideo(string location, Action<bool> onFinished)
	{
		Debug.Log("[AdFramework] rewarded video at " + location + ": watched");
		AdFrameworkManager.GetInstance().SetAdvertShowing(true);
		AdFrameworkManager.GetInstance().SetAdvertShowing(false);
		onFinished(true);
	}

	/// <summary>
	/// Shows an interstitial; onClosed (may be null) when it is gone.
	/// </summary>
	public void ShowInterstitial(string location, Action onClosed)
	{
		Debug.Log("[AdFramework] interstitial at " + location + " (nothing shown)");
		if (onClosed != null)
		{
			onClosed();
		}
	}
}
