/*
 * Keeps one persistent instance that gives the rest of the game access to its managers and owns
 * the graphics quality. Many manager fields are public, hidden from the Inspector, and not
 * assigned in this class. Others are fetched lazily from their own GetInstance on first read and
 * then cached. Awake seeds the random generator, records the starting screen size, applies the
 * saved or default quality, and survives scene loads. Each quality change sets the quality level,
 * screen resolution and target frame rate, and is written to PlayerPrefs.
 */
using System;
using UnityEngine;
using ElneRex.UI;
using ElneRex.Store;
using ElneRex;
using ElneRex.SaveData;
using ElneRex.ZendeNor;
using Unity.Lang;

public class cMasterManager : MonoBehaviour 
{
	public enum eQuality
	{
		LOW,
		MEDIUM,
		HIGH,
	}
	
	private enum eQualitySettings
	{
		IOS_LOW,
		IOS_MEDIUM,
		IOS_HIGH,
		ANDROID_LOW,
		ANDROID_MEDIUM,
		ANDROID_HIGH
	}
	/// <summary>
	/// Set in Awake, so GetInstance returns null until this object has awoken.
	/// </summary>
	static cMasterManager m_Instance;

	[HideInInspector] public cUIManager m_UIManager;
	[HideInInspector] public cGameManager m_GameManager;
	[HideInInspector] public cInputManager m_InputManager;
	[HideInInspector] public cVideoAdsManager m_VideoAdsManager;
	[HideInInspector] public cFreeGemsManager m_FreeGemsManager;
	[HideInInspector] public cFreeGiftManager m_FreeGiftManager;
	[HideInInspector] public cCharacterManager m_CharacterManager;
	[HideInInspector] public cTweakablesManager m_TweakablesManager;
	[HideInInspector] public cVOManager m_VOManager;
	[HideInInspector] public cShipManager m_ShipManager;
    [HideInInspector] public cCameraManager m_CameraManager;
    [HideInInspector] public cDifficultyManager m_DifficultyManager;
    [HideInInspector] public cXMTSManager m_XMTSManager;
    [HideInInspector] public cCurrencyInfoManager m_CurrencyInfoManager;

    [HideInInspector] public cTutorialManager m_TutorialManager;

    [HideInInspector] public cCurrencyDisplay m_CoinDisplay;
    [HideInInspector] public cCurrencyDisplay m_SpadeDisplay;
    [HideInInspector] public cTapesDisplay m_MapDisplay;

    [HideInInspector] public cLifeTimeSpadesPopupManager m_LifeTimeSpadesManager;
    

    private cAnalyticsManager m_PrivateAnalyticsManager;
	public cAnalyticsManager m_AnalyticsManager 
	{
		get
		{
			// The first read must come after the other singleton exists. A null result is not
			// cached, so later reads retry. The properties below follow the same pattern.
			if( m_PrivateAnalyticsManager == null )
			{
				m_PrivateAnalyticsManager = cAnalyticsManager.GetInstance();
			}
		
			return m_PrivateAnalyticsManager;
		}
	}

	private cSaveDataComponent_Stats m_PrivateStatsSave;
	public cSaveDataComponent_Stats m_SaveDataStats
	{
		get
		{
			if ( m_PrivateStatsSave == null )
			{
				m_PrivateStatsSave = cSaveDataComponent_Stats.GetInstance();
			}
			return m_PrivateStatsSave;
		}
	}
	
	private cSaveDataComponent_Player m_PrivatePlayerSave;
	public cSaveDataComponent_Player m_SaveDataPlayer
	{
		get
		{
			if ( m_PrivatePlayerSave == null )
			{
				m_PrivatePlayerSave = cSaveDataComponent_Player.GetInstance();
			}
			return m_PrivatePlayerSave;
		}
	}


    private cFatStoreManager m_PrivateStoreManager;
    public cFatStoreManager m_StoreManager
    {
        get
        {
            if ( m_PrivateStoreManager == null )
            {
                m_PrivateStoreManager = cFatStoreManager.GetInstance();
            }
            return m_PrivateStoreManager;
        }
    }
    
    private cUIBackButtonManager m_PrivateBackButtonManager;
    public cUIBackButtonManager m_BackButtonManager 
    {
        get
        {
            if ( m_PrivateBackButtonManager == null )
            {
                m_PrivateBackButtonManager = cUIBackButtonManager.GetInstance();
            }
            return m_PrivateBackButtonManager;
        }
    }

    private cSocialPlayerManager m_PrivateSocialManager;
    public cSocialPlayerManager m_SocialManager
    {
        get
        {
            if ( m_PrivateSocialManager == null )
            {
                m_PrivateSocialManager = cSocialPlayerManager.GetInstance();
            }
            return m_PrivateSocialManager;
        }
    }
    

    private cGameCenterManager m_PrivateGameCenterManager;
    public cGameCenterManager m_GameCenterManager
    {
        get
        {
            if ( m_PrivateGameCenterManager == null )
            {
                m_PrivateGameCenterManager = cGameCenterManager.GetInstance();
            }
            return m_PrivateGameCenterManager;
        }
    }

    private cGoogleServicesManager m_PrivateGoogleServicesManager;
    public cGoogleServicesManager m_GoogleServicesManager
    {
        get
        {
            if ( m_PrivateGoogleServicesManager == null )
            {
                m_PrivateGoogleServicesManager = cGoogleServicesManager.GetInstance();
            }
            return m_PrivateGoogleServicesManager;
        }
    }
    
    private cSaveDataComponent_Achievements m_PrivateAchievements;
    public cSaveDataComponent_Achievements m_Achievements
    {
        get
        {
            if ( m_PrivateAchievements == null )
            {
                m_PrivateAchievements = cSaveDataComponent_Achievements.GetInstance();
            }
            return m_PrivateAchievements;
        }
    }

    private ElneRex.RemoteData.cRemoteDataManager m_PrivateRemoteDataManager;
    public ElneRex.RemoteData.cRemoteDataManager m_RemoteDataManager
    {
        get
        {
            if ( m_PrivateRemoteDataManager == null )
            {
                m_PrivateRemoteDataManager = ElneRex.RemoteData.cRemoteDataManager.GetInstance();
            }
            return m_PrivateRemoteDataManager;
        }
    }

    private cUserNotificationManager m_PrivateNotificationManager;
    public cUserNotificationManager m_NotificationManager
    {
        get
        {
            if ( m_PrivateNotificationManager == null )
            {
                m_PrivateNotificationManager = cUserNotificationManager.GetInstance();
            }
            return m_PrivateNotificationManager;
        }
    }
    
    [HideInInspector] public cRateMeManager m_RateMeManager;
    
    public Resolution m_OriginalResolution;
    [HideInInspector] public Vector2 m_OriginalScreenSize;
    private eQuality m_CurrentQuality = eQuality.HIGH;
   
	void Awake()
	{
        // Seeds with the millisecond part of the current time, a value from 0 to 999.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);

        // Captured before any quality change, so resolution scaling starts from this size instead
        // of compounding.
        m_OriginalResolution = Screen.currentResolution;
        m_OriginalScreenSize = new Vector2( Screen.width, Screen.height );
        
        if ( !PlayerPrefs.HasKey( cGlobalData.PREF_KEY_QUALITY_LEVEL ) )
        {
            SetupDefaultQuality();
        }
        else
        {
            // The stored int is clamped to LOW..HIGH, so an out-of-range value such as 7 loads as
            // HIGH.
            SetQualityLevel( ( eQuality )Mathf.Clamp(   PlayerPrefs.GetInt( cGlobalData.PREF_KEY_QUALITY_LEVEL ), (int)eQuality.LOW, (int)eQuality.HIGH ) );
        }
        
        m_RateMeManager = new cRateMeManager();
        
		// Keeps the object alive across scene loads so the static instance stays valid.
		DontDestroyOnLoad( this.gameObject );
		
		m_Instance = this;
    }

    void Start()
    {
        // Deferred to Start, which runs after the Awake calls of the objects in the scene.
        m_RateMeManager.InitialiseOnStart();
    }
	
	public static cMasterManager GetInstance()
	{
		return m_Instance;
	}

	public bool ShouldShowAdverts()
	{
		// No adverts until the player has completed the configured number of runs. For example,
		// with 3 required, runs 0 to 2 return false.
		int completedRuns = cMasterManager.GetInstance().m_SaveDataStats.GetNumberOfCompletedRuns();
		
		int requiredRuns = cMasterManager.GetInstance().m_TweakablesManager.m_nNumberOfRunsBeforeFirstInterstitial;

		if( completedRuns < requiredRuns )
		{
			return false;
		}

        // When the IsChinese flag is set, this method returns false.
        bool IsChinese = Unity.Lang.Utils.isC4Mod();

        if( !IsChinese )
        {
            // Adverts show only if the player holds none of bp_removeads and the ad framework
            // reports no remaining block time.
            int removeAds = m_StoreManager.GetItemBalance("bp_removeads");
		
            if( removeAds == 0 )
            {
                int BlockTime = AdFrameworkInterface.GetInstance().GetInterstitialBlockTime();

                if( BlockTime <= 0 )
                {
                    return true;
                }
            }
        }

		return false;
	}
	
	void SetupDefaultQuality()
	{
		SetQualityLevel(eQuality.MEDIUM);
	}

	public eQuality GetQualityLevel()
	{
		return m_CurrentQuality;
	}
	
    public void SetQualityLevel( eQuality newQuality )
	{
		m_CurrentQuality = newQuality;

		// The enum value is passed as the QualitySettings index, so LOW, MEDIUM and HIGH map to
		// levels 0, 1 and 2 in the project's list. Passing true applies expensive changes such as
		// anti-aliasing immediately.
		QualitySettings.SetQualityLevel((int)newQuality, true );
        ChangeResolutionBasedOnQuality();
			
        // Can not run on a 60 frame rate on old devices.
        Application.targetFrameRate = ( newQuality != eQuality.LOW ) ? ( 60 ) : ( 30 );
			
        // Saved immediately so that Awake restores the choice on the next launch.
        PlayerPrefs.SetInt(cGlobalData.PREF_KEY_QUALITY_LEVEL, (int)newQuality );

        PlayerPrefs.Save();

    }

    private void ChangeResolutionBasedOnQuality()
    {
        Resolution currentResolution = m_OriginalResolution;

        // Widths above 1080 are reduced first: 1081 to 2159 are scaled by 0.75, and 2160 and up
        // are halved, by integer division by 1080.
        if( currentResolution.width > 1080 )
        {
            int width = ( currentResolution.width / 1080 );
            
            if( width == 1 )
            {
                currentResolution.width = (int)( currentResolution.width * 0.75f );
                currentResolution.height = (int)( currentResolution.height * 0.75f );
            }
            else
            {
                currentResolution.width /= 2;
                currentResolution.height /= 2;
            }
        }

        // Quality then scales the size again. For example, a 1440x2560 original becomes 1080x1920
        // after the first step and 810x1440 at MEDIUM, while HIGH keeps the first-step size.
        if( m_CurrentQuality == eQuality.MEDIUM )
        {
            currentResolution.width = ( int )( currentResolution.width * 0.75f );
            currentResolution.height = ( int )( currentResolution.height * 0.75f );
        }
        else if( m_CurrentQuality == eQuality.LOW )
        {
            currentResolution.width /= 2;
            currentResolution.height /= 2;
        }
        // Always requests fullscreen. Width and height are truncated to ints at each scaling step.
        Screen.SetResolution(   currentResolution.width, currentResolution.height, true );
    }
}
