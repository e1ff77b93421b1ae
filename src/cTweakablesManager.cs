using UnityEngine;

/// <summary>
/// Designer-tuned numbers read across the game; registered on cMasterManager in Awake.
/// </summary>
public class cTweakablesManager : MonoBehaviour
{
	public int		m_nNumberOfRunsBeforeFirstInterstitial	= 3;
	public int		m_NumberOfRunsBeforeNotificationRequest	= 2;

	public string	m_TutorialCharacterAwardedSoomlaID		= "bp_morgan";
	public bool		m_bForceTreasureCaveUniquePrize			= false;

	public int		m_iLifetimeSpadesThreshold				= 20;
	public int		m_iLifetimeSpadesIAPThreshold			= 5;
	public int		m_iSpadesTutorialThreshold				= 5;

	// Free-gift timer reduction, in percent, for each completed character set.
	public int		m_FreeGiftReduction_Pirates				= 10;
	public int		m_FreeGiftReduction_Aztec				= 10;
	public int		m_FreeGiftReduction_Arabian				= 10;
	public int		m_FreeGiftReduction_Cats				= 10;
	public int		m_FreeGiftReduction_Oriental			= 10;
	public int		m_FreeGiftReduction_Zombie				= 10;

	private void Awake()
	{
		cMasterManager.GetInstance().m_TweakablesManager = this;
	}
}
