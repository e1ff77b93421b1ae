// Stand-in for the ad SDK's runtime side (AdFrameworkManager): knows whether an advert is on screen and tells the game when adverts have audio.
using System;

public class AdFrameworkManager
{
	static AdFrameworkManager s_Instance;

	/// <summary>
	/// True while an advert with sound plays, false when it ends.
	/// </summary>
	public static event Action<bool> AdvertsHaveAudio;

	bool m_bActive = false;

	public static AdFrameworkManager GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new AdFrameworkManager();
		}
		return s_Instance;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	internal void SetAdvertShowing(bool bShowing)
	{
		m_bActive = bShowing;
		if (AdvertsHaveAudio != null)
		{
			AdvertsHaveAudio(bShowing);
		}
	}
}
