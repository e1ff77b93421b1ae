/*
 * Records gameplay, store and social analytics events, and tracks accumulated play time, for a
 * single live component. The first instance to wake becomes the static instance and stamps the
 * session start; later copies destroy themselves. Start subscribes private handlers to store,
 * free-grant and social events, and OnDestroy removes them. Handlers and public Log methods build
 * string arguments and route them through the two LogEvent overloads to m_Interface. Many tag the
 * event with a play-time bucket, computed from the total saved in PlayerPrefs plus this session's
 * elapsed seconds; the live instance writes that total back when it is destroyed.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using ElneRex;


public class cAnalyticsManager : MonoBehaviour
{
	//***************************************************************************************
	//The Interface
	public AnalyticsInterface				m_Interface;

	//***************************************************************************************
	//constants
	private static cAnalyticsManager 		m_Instance = null;

	/// <summary>
	/// PlayerPrefs keys whose mere presence marks that the first Loot Cave event and the first free
	/// gift event have already been logged; the stored value is never read.
	/// </summary>
	private const string PREFS_FIRST_TIME_TREASURE_CAVE = "prefs_first_time_treasure_Cave";
	private const string PREFS_FIRST_TIME_FREE_GIFT = "prefs_first_time_free_gift";

	//*************************************************
	//Purchase callbacks
	protected static Action<Soomla.Store.PurchasableVirtualItem>	OnAfterItemPurchasedEvent = delegate { };
	/// <summary>
	/// Both events start as an empty delegate, so they can be invoked with no subscribers. This one
	/// is raised at the end of onMarketPurchase with the currency ID, item ID and amount, or with
	/// "Other" and 1 when the item is not a currency pack.
	/// </summary>
	protected static Action<string, string, int>					OnAfterMarketPurchaseEvent = delegate { };

	//*************************************************
	//Private Variables
	DateTime								m_StartSessionTime;

	//*************************************************
	//Advert Removal Screen Choice
	public enum eAdvertRemoval
	{
		Enable,
		Video,
		IAP
	}

	/// <summary>
	/// LogXMTS treats YES as the activated case; NO and MISSED both take the other branch and
	/// differ only in the Activated value sent.
	/// </summary>
	public enum eXMTSActivation
	{
		YES,
		NO,
		MISSED
	}

	//*************************************************
	//Time Boundaries Lengths
	long[]							m_TimeBoundaries = 
	{
		//> 0		seconds
										15L,
										30L,
										60L,
										//1 min
										120L,
										//2 mins
										180L,
										//3 mins
										240L,
										//4 mins
										300L,
										//5 mins
										600L,
										//10 mins
										900L,
										//15 mins
										1200L,
										//20 mins
										1800L,
										//30 mins
										2700L,
										//45 mins
										3600L,
										//60 mins - 1hour
										7200L,
										//2 hours
										14400L,
										//4 hours
										21600L,
										//6 hours
										28800L,
										//8 hours
										36000L,
										//10 hours
										54000L,
										//15 hours
										72000L,
										//20 hours
										86400L,
										//1 day
										172800L,
										//2 days
										259200L,
		//No upper bounding
	};

	//*************************************************
	//Time Range name
	string[]							m_TimeRangeNames = 
	{
										"< 15 seconds",
										"15-30 seconds",
										"30-60 seconds",
										"1-2 mins",
										"2-3 mins",
										"3-4 mins",
										"4-5 mins",
										"5-10 mins",
										"10-15 mins",
										"15-20 mins",
										"20-30 mins",
										"30-45 mins",
										"45-60 mins",
										"1-2 hours",
										"2-4 hours",
										"4-6 hours",
										"6-8 hours",
										"8-10 hours",
										"10-15 hours",
										"15-20 hours",
										"20-24 hours",
										"1-2 days",
										"2-3 days",
										"3+ days"
	};


	//***************************************************************************************
	void Awake()
	{
		// Only the first copy becomes the instance and starts the session clock. Later copies are
		// destroyed at once, so their Start never runs and their OnDestroy skips EndSession.
		if( m_Instance == null )
		{
			m_Instance = this;
			StartSession();
		}
		else
			DestroyImmediate( gameObject );
	}

	/// <summary>
	/// Returns null until the first instance has woken.
	/// </summary>
	public static cAnalyticsManager GetInstance()
	{
		return m_Instance;
	}


	//***************************************************************************************
	//Start
	void Start()
	{
		// Handlers are attached in Start rather than Awake, so a duplicate destroyed in Awake
		// never subscribes; each += here is matched by a -= in OnDestroy.
		ElneRex.ZendeNor.cNativeSocialManager.OnFirstEverAuthenticatedSuccess	+= LogInfirstTimeNativeService;

		//Subscribe to purchase events
		Soomla.Store.StoreEvents.OnMarketPurchase		+= this.onMarketPurchase;
		Soomla.Store.StoreEvents.OnItemPurchased		+= this.onItemPurchased;
		
		//Subscribe to give items for free
		ElneRex.Store.cFatStoreManager.OnGiveCurrencyForFree	+= GiveCurrencyForFree;
		ElneRex.Store.cFatStoreManager.OnGiveItemForFree		+= GiveItemForFree;

		//Subscribe to Verification events
		Soomla.Store.StoreEvents.OnMarketPurchaseStarted+= onMarketPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled+=onMarketPurchaseCancelled;
		Soomla.Store.StoreEvents.OnUnexpectedStoreError	+= onUnexpectedStoreError;
	}

	/// <summary>
	/// Removing a handler that was never added is a no-op for C# events, so a duplicate destroyed
	/// in Awake passes through these lines without effect.
	/// </summary>
	void OnDestroy()
	{
		//unsubscribe from native service
		ElneRex.ZendeNor.cNativeSocialManager.OnFirstEverAuthenticatedSuccess	-= LogInfirstTimeNativeService;

		//Unsubscribe to purchase events
		Soomla.Store.StoreEvents.OnMarketPurchase		-= this.onMarketPurchase;
		Soomla.Store.StoreEvents.OnItemPurchased		-= this.onItemPurchased;

		//Unsubscribe to give items for free
		ElneRex.Store.cFatStoreManager.OnGiveCurrencyForFree	-= GiveCurrencyForFree;
		ElneRex.Store.cFatStoreManager.OnGiveItemForFree		-= GiveItemForFree;

		//Unsubscribe from Verification Events
		Soomla.Store.StoreEvents.OnMarketPurchaseStarted-= onMarketPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled-= onMarketPurchaseCancelled;
		Soomla.Store.StoreEvents.OnUnexpectedStoreError	-= onUnexpectedStoreError;

		//only the live instance has a session to store
		if( m_Instance == this )
			EndSession();
	}

	//purchase verification
	void onMarketPurchaseStarted( Soomla.Store.PurchasableVirtualItem pvi )
	{
		// At every call site the arguments are laid out as alternating names and values. Here the
		// status is both the Type value and the name under which the item ID is recorded, a
		// pattern the other Purchase Verification events repeat.
		LogEvent( "Purchase Verification", "Type", "STARTED","STARTED", pvi.ID );
	}

	void onMarketPurchaseCancelled( Soomla.Store.PurchasableVirtualItem pvi )
	{
		LogEvent( "Purchase Verification", "Type", "CANCELLED","CANCELLED", pvi.ID );
	}


	void onMarketPurchase( Soomla.Store.PurchasableVirtualItem pvi, String purchaseToken, Dictionary<string, string> dict )
	{
		// A market purchase with no item is dropped before anything is logged or
		// OnAfterMarketPurchaseEvent is raised.
		if( pvi == null )
			return;

		//Test if we have transaction was restored which is a purchase
		int isRestored = 0;
		if( dict.ContainsKey( "isRestored" ) )
		{
			// A missing key, or a value that fails to parse, leaves isRestored at 0, so the
			// purchase counts as COMPLETED; "1" gives RESTORED.
			int.TryParse( dict[ "isRestored"], out isRestored );
		}

		string status = isRestored == 0 ? "COMPLETED" : "RESTORED";
		LogEvent( "Purchase Verification", "Type", status, status, pvi.ID );

		string currencyId = "Other";
		string productId = pvi.ItemId;

		//double check we have a currency pack
		int amount = 1;
		// This is an exact type comparison, so only items whose runtime type is
		// VirtualCurrencyPack itself take this branch; anything else keeps currency "Other" and
		// amount 1.
		if( pvi.GetType() == typeof(Soomla.Store.VirtualCurrencyPack) )
		{
			currencyId = ((Soomla.Store.VirtualCurrencyPack)pvi).CurrencyItemId;
			amount = ((Soomla.Store.VirtualCurrencyPack)pvi).CurrencyAmount;

			//log that we've recieved some currency
			RecievedCurrency( currencyId, amount, "In-App Purchase" );
		}

		//grab the category
		string categoryName = "Unknown";
		// The category is looked up by the item ID directly; when there is no category, the name
		// stays "Unknown".
		Soomla.Store.VirtualCategory category = Soomla.Store.StoreInfo.GetCategoryForVirtualGood( pvi.ItemId );
		if( category != null )
			categoryName = category.Name;
		
		//log the event when not restored
		if( isRestored == 0 )
		{
			// Restored purchases get only the verification event above, not this one. The int
			// amount selects the overload that takes a sum, so this goes to LogEventFlurry and
			// LogEventCountly rather than the plain LogEvent.
			LogEvent( "In-App Purchase",amount, "Type", categoryName, categoryName, productId, "Time", GetTimePlayedCategory() );
		}

		// Raised for restored purchases too, after all logging is done.
		OnAfterMarketPurchaseEvent( currencyId, productId, amount );
	}

	void onUnexpectedStoreError( int errorCode )
	{
		// Code 1 gets its own event with a fixed "Allowed" value; every other code is logged with
		// its number as text.
		if( errorCode == 1 )
		{
			LogEvent( "Purchase Verification", "Type", "VERIFICATION CONNECTION","VERIFICATION CONNECTION", "Allowed" );
		}
		else
		{
			LogEvent( "Purchase Verification", "Type", "VERIFICATION ERROR", "VERIFICATION ERROR", errorCode.ToString() );
		}
	}



	//Gave item for free, no frills
	void GiveItemForFree( string soomlaID, string why, bool bSilent = false )
	{
		// Precondition: soomlaID must resolve to a PurchasableVirtualItem, since the cast and the
		// GetType call below rely on it.
		Soomla.Store.PurchasableVirtualItem item = (Soomla.Store.PurchasableVirtualItem)Soomla.Store.StoreInfo.GetItemByItemId(soomlaID);

		//Get the category name
		string category = soomlaID;

		//first, special case if upgrade, get the item upgrade belongs to
		if( item.GetType() == typeof(Soomla.Store.UpgradeVG) )
			category = ((Soomla.Store.UpgradeVG)item).GoodItemId;

		//get the item category
		Soomla.Store.VirtualCategory virtualCategory = Soomla.Store.StoreInfo.GetCategoryForVirtualGood(category);
		// An upgrade (exact type match only) is looked up through the good it upgrades. The name
		// stays the raw ID when no category exists, so an upgrade whose good has no category is
		// logged under the good's ID.
		if( virtualCategory != null )
			category = virtualCategory.Name;

		// Example: item "u1" upgrading a good in category "Boats" yields "Boats - u1".
		string eventName = category + " - " + soomlaID;
		// Silent grants still perform the lookups but log nothing; no other side effect occurs
		// either way.
		if( bSilent == false )
		{
			LogEvent( "Free IG Item", "Type", category, category, eventName, "Reason", why );
		}
	}

	/// <summary>
	/// Shared by market currency packs and free grants, so the Recieved IGC event totals currency
	/// from both sources, with the amount sent as the sum.
	/// </summary>
	void RecievedCurrency( string currencyId, int amount, string why )
	{
		string eventName = "Recieved IGC - " + currencyId;
		LogEvent( eventName, amount, "Type", why );
	}

	//Gave free currency, tack a count onto it as well
	void GiveCurrencyForFree( string currencyId, int amount, string why )
	{
		// Logs the free grant and then the generic receipt, so each free grant appears under both
		// Free IGC and Recieved IGC.
		string eventName = "Free IGC - " + currencyId;
		LogEvent( eventName, amount, "Type", why );

		RecievedCurrency( currencyId, amount, why );
	}


	//This is in case we have a virtual purchase.. e.g. Buying an item for virtual currency
	void onItemPurchased( Soomla.Store.PurchasableVirtualItem pvi, string payload )
	{
		//it's a purchase with a virtual item
		if( (pvi.PurchaseType is Soomla.Store.PurchaseWithVirtualItem) == true )
		{
			//Get the category name
			string category = pvi.ItemId;

			//first, special case if upgrade, get the item upgrade belongs to
			if( pvi is Soomla.Store.UpgradeVG )
				category = ((Soomla.Store.UpgradeVG)pvi).GoodItemId;

			//get the item category
			Soomla.Store.VirtualCategory virtualCategory = Soomla.Store.StoreInfo.GetCategoryForVirtualGood( category );
			// Only purchases paid with a virtual item reach this code; all others are ignored.
			// Unlike GiveItemForFree, the upgrade test uses is, so subclasses of UpgradeVG are
			// also mapped to their good.
			if( virtualCategory != null )
				category = virtualCategory.Name;

			//get the amount
			int amount = ((Soomla.Store.PurchaseWithVirtualItem)pvi.PurchaseType).Amount;

			//create event Name
			string targetItemId = ((Soomla.Store.PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;
			// The event is named after the item paid with (the purchase type's target), not the
			// item bought. The price Amount is the sum, and the same pair feeds the Spent IGC
			// event below.
			string eventName = "Virtual Purchase - " + targetItemId;

			//log the event
			LogEvent( eventName,amount, "Type", category, category, pvi.ItemId, "Time", GetTimePlayedCategory() );

			//log that currency is moving
			LogSpentMoneyEvent( targetItemId, amount, category );
			// Raised only for virtual-item purchases, after both events are logged.
			OnAfterItemPurchasedEvent( pvi );
		}
	}


	//***************************************************************************************
	//create callback events
	void LogInFirstTimeFacebook()
	{
		OnLogInSocialFirstTime( "Facebook" );
	}

	//***************************************************************************************
	void LogInfirstTimeNativeService()
	{
		// Subscribed in Start to the first-ever authentication event; the social name comes from
		// the current native agent.
		OnLogInSocialFirstTime( ElneRex.ZendeNor.cNativeSocial.Agent.SocialName );
	}

	//***************************************************************************************
	void OnLogInSocialFirstTime(string socialName)
	{
		LogEvent("Social", "Type", socialName, "Time", GetTimePlayedCategory());
	}

	//***************************************************************************************
	void OnShareSuccess()
	{
		LogEvent( "Social", "Facebook Interaction", "Share", "Time", GetTimePlayedCategory() );
	}

	//***************************************************************************************
	//Time
	public string GetTimePlayedCategory()
	{
		// Does a linear search for the first boundary strictly above the total. Example: 100 s
		// passes 15, 30 and 60, stops at 120 with index 3 and gives "1-2 mins"; exactly 120 s
		// gives "2-3 mins".
		long totalTime = GetTotalPlayTime();

		int index;
		for( index = 0; index < m_TimeBoundaries.Length; ++ index )
		{
			//exit when the platyertime is less than the range
			if( totalTime < m_TimeBoundaries[ index ]  )
				break;
		}

		// m_TimeRangeNames holds one more entry than m_TimeBoundaries, so totals of 259200 s or
		// more leave index at 23, the "3+ days" entry; a new boundary needs a matching name.
		return m_TimeRangeNames[ index ];
	}

	//***************************************************************************************
	void StartSession()
	{
		// Uses local wall-clock time; session play time is the difference from this stamp.
		m_StartSessionTime = System.DateTime.Now;
	}

	//***************************************************************************************
	void EndSession()
	{
		IncreasePlayTime();
	}


	//***************************************************************************************
	public long GetSessionPlayTime()
	{
		// The cast truncates to whole seconds, so 59.9 s counts as 59.
		return (long)( System.DateTime.Now - m_StartSessionTime).TotalSeconds;
	}

	//***************************************************************************************
	void IncreasePlayTime()
	{
		// Writes the stored total plus this session's seconds back. m_StartSessionTime is not
		// reset, so this must run at most once per session or the same seconds are added again.
		BackupLong( "PLAY_TIME", GetTotalPlayTime() );
	}

	//***************************************************************************************
	long GetTotalPlayTime()
	{
		//total for this session
		long totalTime = RestoreLong( "PLAY_TIME", 0 );
		// Nothing is persisted here; the sum reaches PlayerPrefs only through IncreasePlayTime.
		totalTime += GetSessionPlayTime();

		return totalTime;
	}

	//***************************************************************************************
	//backup our long chap
	void BackupLong( string key, long value )
	{
		// PlayerPrefs has no long setter, so the value is kept as its decimal string.
		PlayerPrefs.SetString( key, value.ToString() );
	}

	//***************************************************************************************
	//restore our long chap
	long RestoreLong( string key, long defaultValue )
	{
		long value = defaultValue;

		// The default is passed in string form so a missing key parses back to defaultValue; a
		// stored value that is not a valid long also yields defaultValue.
		string cachedValue = PlayerPrefs.GetString( key, defaultValue.ToString() );
		if( long.TryParse( cachedValue, out value ) == false )
			return defaultValue;

		return value;
	}




	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//Event Logging
	void LogEvent(string eventName, params string[] args)
	{
		// The string-only overload forwards to the interface's generic LogEvent, which takes no
		// sum.
		m_Interface.LogEvent(eventName,args);
	}

	//***************************************************************************************
	void LogEvent(string eventName, double sum, params string[] args)
	{
		// The sum overload goes to LogEventFlurry without the sum and to LogEventCountly with a
		// count of 1 plus the sum; the generic LogEvent is not called.
		m_Interface.LogEventFlurry(eventName,args);
		m_Interface.LogEventCountly(eventName, 1, sum, args );
	}
	
	//***************************************************************************************
	void LogSpentMoneyEvent( string currencyName, int amount, string reason )
	{
		// Used by virtual purchases, with the item paid with as the name and the purchase category
		// as Type.
		string eventName = "Spent IGC - " + currencyName;

		LogEvent( eventName, amount, "Type", reason );
	}

	//***************************************************************************************
	void LogEventBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventBegin(eventName,args);
	}

	//***************************************************************************************
	void LogEventEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventEnd(eventName,args);
	}

	//***************************************************************************************
	void LogEventFlurry(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurry(eventName,args);
	}

	//***************************************************************************************
	void LogEventFlurryBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryBegin(eventName,args);
	}

	//***************************************************************************************
	void LogEventFlurryEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryEnd(eventName,args);
	}

	//***************************************************************************************
	void LogEventCountly( string eventName, int count, double sum, params string[] args )
	{
		m_Interface.LogEventCountly(eventName, count, sum, args);
	}

	//***************************************************************************************
	public void LogAdvertRemovalScreen( eAdvertRemoval choice )
	{
		// Builds the name "<choice> - Time". For example, IAP logs Choice as IAP and puts the
		// play-time bucket under "IAP - Time", giving a separate time distribution per choice.
		StringBuilder  builder = new StringBuilder();
		
		builder.Append( choice.ToString() );
		builder.Append( " - " );
		builder.Append( "Time" );
		
		LogEvent( "Ads Popup",
		         "Choice", choice.ToString(),
		         builder.ToString(),
		         GetTimePlayedCategory() );
	}

	//***************************************************************************************
	string GetOnlineStatusString( FatApp.eOnlineStatus onlineStatus )
	{
		// Any status other than WIFI or 3G reports "Offline".
		string statusString = "Offline";
		if( onlineStatus == FatApp.eOnlineStatus.ONLINE_STATUS_WIFI )
			statusString = "Wifi";
		else if( onlineStatus == FatApp.eOnlineStatus.ONLINE_STATUS_3G )
			statusString = "3G";

		return statusString;
	}

	//***************************************************************************************
	public void LogVideoUnavailable( string location )
	{
		// The location is sent both as the Location value and as the name under which the online
		// status is recorded; the two video methods below do the same.
		string onlineStatus = GetOnlineStatusString( FatApp.GetInstance().GetOnlineStatus() );

		LogEvent( "Video Unavailable", "Location", location, location, onlineStatus );
	}

	//***************************************************************************************
	public void LogVideoWatched( string location )
	{
		string onlineStatus = GetOnlineStatusString( FatApp.GetInstance().GetOnlineStatus() );
		
		LogEvent( "Video Watched", "Location", location, location, onlineStatus );
	}

	//***************************************************************************************
	public void LogVideoNotComplete( string location )
	{
		string onlineStatus = GetOnlineStatusString( FatApp.GetInstance().GetOnlineStatus() );
		
		LogEvent( "Video Not Complete", "Location", location, location, onlineStatus );
	}

	//***************************************************************************************
	public void LogResultsScreen()
	{
		cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
		// Most stats come from the previous temporary set, while the doubled-coins flag below
		// reads the current temporary set.
		cSaveDataComponent_Stats.eStatType statsType = cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT;

		//get the stats
		int score = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.PLAYER_SCORE, statsType );
		// The stage is inferred from whether a dungeon manager instance exists, whereas
		// LogDeathType asks the difficulty manager for the current level type.
		cDifficultyManager.eLevelType level = cDungeon_Manager.GetInstance() != null ? cDifficultyManager.eLevelType.Dungeon : cDifficultyManager.eLevelType.Sailing;	//if we don't have a dungeon manager, then we are in the sailing phase
		int difficulty = cMasterManager.GetInstance().m_DifficultyManager.GetDifficulty( level );
		int video = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.VIDEO_CONTINUE, statsType );
		int coins = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.COINS_COLLECTED, statsType );
		int maps = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.TREASURE_MAP_PIECES_COLLECTED, statsType );
		int xmts = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.XMTS_DUG_UP, statsType );
		string character = cMasterManager.GetInstance().m_CharacterManager.GetCharacterName( cMasterManager.GetInstance().m_CharacterManager.m_EquippedCharacter.m_SoomlaID );

		bool bDoubledCoins = stats.GetStatAsInt( cSaveDataComponent_Stats.eStats.DOUBLED_RESULTS_COINS, cSaveDataComponent_Stats.eStatType.TEMP_STAT ) > 0;

		// Coins collected is the sum. Difficulty is sent as, for example, "Dungeon 3", and the
		// score as a bucket from GetScoreRange.
		LogEvent( "Results", coins,
		         "Score", GetScoreRange( score ),
		         "Difficulty", level.ToString() + " " + difficulty.ToString(),
		         "Stage", level.ToString(),
		         "Video", video.ToString(),
		         "Maps", maps.ToString(),
		         "XMTS Complete", xmts.ToString(),
		         "Double Coins", !bDoubledCoins ? "NO" : "YES",
		         "Character", character
		         );
	}

	//***************************************************************************************
	public void LogXMTS( eXMTSActivation activation )
	{
		//if the player has activated the xmts, swap the amounts out for the previous amounts
		if( activation == eXMTSActivation.YES )
		{
			//log the last result
			cXMTSManager.eRewardType rewardType = cMasterManager.GetInstance().m_XMTSManager.GetPreviousRewardType( );
			// Reward type and amount come from the XMTS manager's previous reward, and the amount
			// becomes the event sum.
			int amount = cMasterManager.GetInstance().m_XMTSManager.GetPreviousRewardAmount( );
		
			LogEvent( "XMTS", amount, "Activated", activation.ToString(),
			         "Out of Spades", "NO",
			         "Video", cMasterManager.GetInstance().m_XMTSManager.m_bWatchedAVideo ? "YES" : "NO",
			         "Reward", rewardType.ToString() );


			// Cleared after logging, so a later YES event reports NO unless the flag is set again.
			cMasterManager.GetInstance().m_XMTSManager.m_bWatchedAVideo = false;
		}
		else
		{
			// A spades balance of zero or below counts as out of spades; the sum is 0 in these
			// cases.
			bool OutOfSpades = ElneRex.Store.cFatStoreManager.GetInstance().GetItemBalance( "currency_spades" ) <= 0;

			LogEvent( "XMTS", 0, "Activated", activation.ToString(), "Out of Spades", OutOfSpades ? "YES" : "NO" );
		}
	}

	//***************************************************************************************
	public void LogTutorial(string stageName)
	{
		string timePlayed = GetTimePlayedCategory();

		// The stage name is sent twice: as the Stage value and as the prefix of the name that
		// holds the time bucket.
		LogEvent( "FTUE", "Stage", stageName, stageName + " - Time", timePlayed );
	}

	//***************************************************************************************
	public void LogSetCollection( cCharacterManager.eCharacterSets characterSet )
	{
		LogEvent("Collection", "Collection", characterSet.ToString(), "Time", GetTimePlayedCategory());
	}

	//***************************************************************************************
	public void LogTreasureCave()
	{
		string timePlayed = GetTimePlayedCategory();

		bool bWatchedAVideo = cTreasureCaveManager.GetInstance().HasWatchedAVideo();
		bool bWonPrize = cTreasureCaveManager.GetInstance().HasWonAPrize();
		string prizeName = cTreasureCaveManager.GetInstance().GetPrizeType();

		StringBuilder builder = new StringBuilder();
		// A watched video gives "Watched"; otherwise a win gives "Not Offered" and a loss gives
		// "Ignored". Example: no video, won, prize P gives "Not Offered - Won - P".
		builder.Append( !bWatchedAVideo ? !bWonPrize ? "Ignored" : "Not Offered" : "Watched" );
		builder.Append( " - " );
		builder.Append( !bWonPrize ? "Lost" : "Won" );
		builder.Append( " - " );
		builder.Append( prizeName );

		// Read before the first-time check but sent only in the repeat-visit event.
		int gamesSinceLastCave = cSaveDataComponent_Player.GetInstance().GetSaveData().GetGamesPlayedSinceTreasureCave();

		//check for 1st time
		if( PlayerPrefs.HasKey( PREFS_FIRST_TIME_TREASURE_CAVE ) == false )
		{
			// The key is set and saved before logging, so the first-time variant is sent only once
			// while the key stays in PlayerPrefs. That variant adds First Time and omits Games
			// since last.
			PlayerPrefs.SetInt( PREFS_FIRST_TIME_TREASURE_CAVE, 1 );
			PlayerPrefs.Save();

			LogEvent( "Loot Cave",
			         "Time", timePlayed,
			         "First Time", timePlayed,
			         "Watched Video", !bWatchedAVideo ? "NO" : "YES",
			         "Unlocked", builder.ToString() );
		}
		else
		{
			LogEvent( "Loot Cave",
			         "Time", timePlayed,
			         "Watched Video", !bWatchedAVideo ? "NO" : "YES",
			         "Unlocked", builder.ToString(),
			         "Games since last", gamesSinceLastCave.ToString() );
		}
	}

	//***************************************************************************************
	public void LogDeathType( string deathObject )
	{
		cDifficultyManager.eLevelType stage = cMasterManager.GetInstance().m_DifficultyManager.GetCurrentLevelType();
		int mineLevel = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.DUNGEONS_COMPLETED, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
		int sailLevel = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.SAILING_COMPLETED, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
		// The completed count comes from the stat matching the current stage; the name is built
		// from the enum, for example "DungeonLevel".
		int level = stage == cDifficultyManager.eLevelType.Dungeon ? mineLevel : sailLevel;

		LogEvent( "Diff - Death",
		         stage.ToString() + "Level", level.ToString(),
		         "Type", stage.ToString(),
		         "Death Type", deathObject );
	}

	//***************************************************************************************
	public void LogFreeGift()
	{
		string timePlayed = GetTimePlayedCategory();

		bool bWatchedAVideo = cMasterManager.GetInstance().m_FreeGiftManager.m_FreeGiftScreen.HasDoubleReward();
		int amount = cMasterManager.GetInstance().m_FreeGiftManager.m_FreeGiftScreen.m_NumItemsToGive;
		cFreeGiftScreen.eRewardType rewardType = cMasterManager.GetInstance().m_FreeGiftManager.m_FreeGiftScreen.m_RewardType;

		//if we watched a video, multiple the reward
		if( bWatchedAVideo )
			amount *= 2;

		//check for 1st time
		if( PlayerPrefs.HasKey( PREFS_FIRST_TIME_FREE_GIFT ) == false )
		{
			// Follows the same once-only pattern as the Loot Cave event, with its own key. The
			// amount is already doubled when the screen reports a double reward, so 5 items become
			// 10.
			PlayerPrefs.SetInt( PREFS_FIRST_TIME_FREE_GIFT, 1 );
			PlayerPrefs.Save();

			LogEvent( "Voyages", amount,
			         "Time", timePlayed,
			         "First Time", timePlayed,
			         "Watched Video", !bWatchedAVideo ? "NO" : "YES",
			         "Type", rewardType.ToString() );
		}
		else
		{
			LogEvent( "Voyages", amount,
			         "Time", timePlayed,
			         "Watched Video", !bWatchedAVideo ? "NO" : "YES",
			         "Type", rewardType.ToString() );
		}
	}

	//***************************************************************************************
	//Score Range
	string GetScoreRange( int score )
	{
	// Upper bounds are inclusive and checked in ascending order: 2999 gives "1000 - 2999" and 3000
	// gives "3000 - 5999". Negative scores fall into "0 - 49".
	if( score <= 49 )
		return "0 - 49";
	else if( score <= 99 )
		return "50 - 99";
	else if( score <= 499 )
		return "100 - 499";
	else if( score <= 999 )
		return "500 - 999";
	else if( score <= 2999 )
		return "1000 - 2999";
	else if( score <= 5999 )
		return "3000 - 5999";
	else if( score <= 9999 )
		return "6000 - 9999";
	else if( score <= 19999 )
		return "10000 - 19999";
	else if( score <= 34999 )
		return "20000 - 34999";
	else if( score <= 49999 )
		return "35000 - 49999";
	else
		return "50000+";
	}
}
