/*
 * Schedules and chooses the periodic free gift. A countdown in m_TimeRemaining is rebuilt from
 * save data on start, on resume and after each collection, then ticked down every frame;
 * IsFreeGiftReady reports when it reaches zero. When the "tweakables" remote data arrives, the
 * interval lengths and the type and item weightings are overwritten from it. GetAndAwardFreeGift
 * picks a gift type and item by weighted random draw, with fixed picks for the first two gifts and
 * limits on map rewards, and can grant the gift. CollectedFreeGift then advances the saved
 * interval index and restarts the countdown.
 */
using UnityEngine;
using System;
using FullInspector;
using System.Xml;
using System.Text;
using ElneRex.RemoteData;

public class cFreeGiftManager : MonoBehaviour 
{
	/// <summary>
	/// Wait lengths in the countdown's units (it is decremented by Time.deltaTime, so seconds),
	/// indexed by the saved last-gift index and clamped to the final entry once the index runs past
	/// the end.
	/// </summary>
	public int[] m_FreeGiftTimeIntervals;
	public cFreeGiftTypes[] m_FreeGiftTypes;
	/// <summary>
	/// This type index is used for both the first and second gift (receive count 0 and 1); the two
	/// item fields below pick the item inside it.
	/// </summary>
	public int m_ForceTypeIndexOnFirstGift;
	public int m_ForceItemIndexOnFirstGift;
	public int m_ForceItemIndexOnSecondGift;

	/// <summary>
	/// Live countdown; zero means a gift is ready. It is set from save data or by
	/// SetTimeRemainingToZero and is ticked down by Update.
	/// </summary>
	private float m_TimeRemaining = 0;
	/// <summary>
	/// Used both to register for remote data and to filter callbacks, so only this data set changes
	/// the values here.
	/// </summary>
	private const string m_RemoteCRCName = "tweakables";

	public cFreeGiftScreen m_FreeGiftScreen;
	public bool m_bForceFreeGift = false;

	//==============================================================================
	[System.Serializable]
	public class cFreeGiftTypes
	{
		public int m_Weighting = 1;
		public cFreeGiftItems[] m_Items;
		/// <summary>
		/// The strings currency_maps and currency_coins get special handling in
		/// GetAndAwardFreeGift; every other ID is granted through the store manager.
		/// </summary>
		public string m_SoomlaID = "currency_coins";
	}

	//==============================================================================
	[System.Serializable]
	public class cFreeGiftItems
	{
		public int m_Weighting = 1;
		public int m_Amount = 1;
	}

	//==============================================================================
	void Awake() 
	{
		// Registers itself on the master manager so other code reaches it through
		// m_FreeGiftManager; cFreeGiftScreen's Awake writes through this reference, so this must
		// run first.
		cMasterManager.GetInstance().m_FreeGiftManager = this;
	}

	//==============================================================================
	void Start()
	{
		// Subscribes for remote data (undone in OnDestroy) and seeds the countdown from save data,
		// so IsFreeGiftReady is meaningful before the first Update.
		cRemoteDataManager.RegisterComponent( onRemoteDataProcessed, m_RemoteCRCName );
		GetTimeTillNextFreeGift( true );
	}

	//==============================================================================
	void OnDestroy()
	{
		cRemoteDataManager.UnregisterComponent( onRemoteDataProcessed );
	}

	//==============================================================================
	void OnApplicationPause( bool paused )
	{
		// Update does not run while the app is paused, so on resume the countdown is rebuilt from
		// save data instead of the frame-ticked value.
		if (!paused)
		{
			//Recalc
			GetTimeTillNextFreeGift( true );
		}
	}

	//==============================================================================
	void Update() 
	{
		if ( m_TimeRemaining > 0 )
		{
			// Clamped at zero so a long frame cannot push it negative; once at zero it stays there
			// until it is recalculated.
			m_TimeRemaining = Mathf.Max( 0, m_TimeRemaining - Time.deltaTime );
		}
	}

	//==============================================================================
	void onRemoteDataProcessed( cRemoteData remoteData, string crcName )
	{
		// Callbacks may name other data sets; only the one matching m_RemoteCRCName is applied.
		if ( string.Compare( crcName, m_RemoteCRCName ) == 0 )
		{
			//Get the node
			XmlNode node = remoteData.GetNodeFromXML( crcName, null );

			//Time Intervals
			int numIntervals = m_FreeGiftTimeIntervals.Length;
			// One builder is reused for every key, and the Clear extension empties it before each
			// name is built.
			StringBuilder builder = new StringBuilder();
			for ( int i = 0; i < numIntervals; ++i )
			{
				builder.Clear();
				builder.Append( "freeGiftInterval_" );
				builder.Append( i.ToString() );
				// Keys are numbered by array position, e.g. freeGiftInterval_0 and
				// freeGiftInterval_1. The current value is passed as the default. The array length
				// never changes, so extra remote keys are ignored.
				m_FreeGiftTimeIntervals[i] = remoteData.GetIntFromXml( builder.ToString(), node, m_FreeGiftTimeIntervals[i] );
			}

			//Gift Types
			int numGiftTypes = m_FreeGiftTypes.Length;
			for ( int i = 0; i < numGiftTypes; ++i )
			{
				builder.Clear();
				builder.Append( "freeGiftTypeWeight_" );
				builder.Append( i.ToString() );
				m_FreeGiftTypes[i].m_Weighting = remoteData.GetIntFromXml( builder.ToString(), node, m_FreeGiftTypes[i].m_Weighting);

				//Gift types items
				int numItems = m_FreeGiftTypes[i].m_Items.Length;
				for ( int k = 0; k < numItems; ++k )
				{
					builder.Clear();
					builder.Append( "freeGiftItemWeight_" );
					builder.Append( i.ToString() );
					builder.Append( "_" );
					builder.Append( k.ToString() );
					// Item keys combine the type and item indices; for example, type 1 item 2
					// reads freeGiftItemWeight_1_2.
					m_FreeGiftTypes[i].m_Items[k].m_Weighting = remoteData.GetIntFromXml( builder.ToString(), node, m_FreeGiftTypes[i].m_Items[k].m_Weighting);
				}
			}
		}
	}

	//==============================================================================
	public int GetTimeTillNextFreeGift( bool getFromSaveData )
	{
		//Quick sanity check
		if ( cMasterManager.GetInstance() == null ||
			 (cMasterManager.GetInstance().m_SaveDataPlayer == null) )
		{
			// Leaves m_TimeRemaining untouched when the master manager or the player save data is
			// not available yet.
			return 0;
		}

		//Recalc from the save data
		if ( getFromSaveData )
		{
			int startTimeSec = -1;
			int lastIndexGiven = -1;
			int secondsElapsed = -1;
			// Here the second out value is subtracted from the interval as elapsed time, and the
			// third is the saved interval index.
			cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetLastFreeGiftData( out startTimeSec, out secondsElapsed, out lastIndexGiven );

			//No gift given yet, so it's ready now
			if ( lastIndexGiven == -1 && startTimeSec == -1 )
			{
				m_TimeRemaining = 0;
				return 0;
			}

			// The saved index is used directly because CollectedFreeGift stores it already
			// advanced by one.
			int interval = GetNextTimeInterval( lastIndexGiven );
			// Elapsed time beyond the interval clamps to zero; for example, an interval of 300
			// with 420 elapsed gives 0 rather than -120.
			int timeRemaining = interval - secondsElapsed;
			if ( timeRemaining < 0 )
			{
				timeRemaining = 0;
			}
			// The remaining time is scaled by the save data's reduction factor and truncated to an
			// int; with a factor of 0.5, 301 left becomes 150.
			timeRemaining = (int)( timeRemaining * cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetFreeGiftTimerReduction() );
			m_TimeRemaining = timeRemaining;
			return timeRemaining;
		}
		else
		{
			//Otherwise return the current remaining
			return (int)m_TimeRemaining;
		}
	}

	//==============================================================================
	public bool IsFreeGiftReady()
	{
		// Reads only the frame-ticked value and does not consult save data.
		return (m_TimeRemaining <= 0);
	}

	//==============================================================================
	int GetNextTimeInterval( int lastIndexGiven )
	{
		int nextIndex = -1;
		// A negative index falls back to the first interval and an index past the end falls back
		// to the last; with three intervals, index 5 uses entry 2. An empty array makes the final
		// index -1 and the lookup throws.
		if ( lastIndexGiven < 0 )
		{
			nextIndex = 0;
		}
		else if ( lastIndexGiven >= m_FreeGiftTimeIntervals.Length )
		{
			nextIndex = m_FreeGiftTimeIntervals.Length - 1;
		}
		else
		{
			nextIndex = lastIndexGiven;
		}

		return m_FreeGiftTimeIntervals[ nextIndex ];
	}

	//==============================================================================
	void CollectedFreeGift()
	{
		//First grab the data from save data
		int startTimeSec = -1;
		int lastIndexGiven = -1;
		int chanceIndex = -1;
		cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetLastFreeGiftData( out  startTimeSec, out chanceIndex, out lastIndexGiven );

		//Next chance is always inc.
		lastIndexGiven = lastIndexGiven + 1;
		// Advances the saved index by one and caps it at the last interval. A reported -1 becomes
		// 0, and with three intervals a saved 2 stays 2, so later gifts keep reusing the final
		// wait.
		if ( lastIndexGiven >= m_FreeGiftTimeIntervals.Length )
		{
			lastIndexGiven = (m_FreeGiftTimeIntervals.Length - 1);
		}

		//Commit to save data
		cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().IncreaseFreeGiftRecieved();
		// The receive count raised on the line above is what GetAndAwardFreeGift reads to decide
		// the forced first and second gifts.
		cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().SetLastFreeGiftData( lastIndexGiven );

		//Recalc the time
		GetTimeTillNextFreeGift( true );

		((cLocalNotificationRules)cMasterManager.GetInstance().m_NotificationManager.GetLocalNotificationRules()).SetFreeGiftGiven();
	}

	//==============================================================================
	public void GetAndAwardFreeGift( out string soomlaID, out int amount, bool giveGift )
	{
		//First grab the data from save data
		int startTimeSec = -1;
		int lastIndexGiven = -1;
		int chanceIndex = -1;
		cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetLastFreeGiftData( out  startTimeSec, out chanceIndex, out lastIndexGiven );

		//Get the recieve number to force first type on first two
		int recieveCount = cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetFreeGiftRecievedCount();

		//Calc
		int chosenType = 0;
		int chosenItem = 0;

		// The first two gifts use fixed indices and skip the random draw.
		if ( recieveCount == 0 )
		{
			chosenType = m_ForceTypeIndexOnFirstGift;
			chosenItem = m_ForceItemIndexOnFirstGift;
		}
		else if ( recieveCount == 1 )
		{
			chosenType = m_ForceTypeIndexOnFirstGift;
			chosenItem = m_ForceItemIndexOnSecondGift;
		}
		else
		{
			// Map rewards are limited by 3 minus this count; once that reaches zero or below, map
			// types drop out of both the weight total and the draw.
			int numMapsCollected = cTapesDisplay.GetLockerKeysCollected();
			int remainingMaps = (3 - numMapsCollected);
			//Add up totals
			int numTypes = m_FreeGiftTypes.Length;
			// Both passes skip the same types, so the accumulated steps in the second pass add up
			// exactly to this total.
			int totalTypeWeighting = 0;
			for ( int i = 0; i < numTypes; ++i )
			{
				//Ensure maps not inc
				if ( ( m_FreeGiftTypes[i].m_SoomlaID == "currency_maps" ) &&
					 ( remainingMaps <= 0 ) )
				{
					continue;
				}

				//Accum Weighting
				totalTypeWeighting = totalTypeWeighting + m_FreeGiftTypes[i].m_Weighting;
			}

			//Calc range
			int typeWeightedRnd = UnityEngine.Random.Range(0, totalTypeWeighting );
			// Weighted pick: with weights 5, 3 and 2 the total is 10; a draw of 6 is not under
			// step 5 but is under step 8, so index 1 is chosen. Random.Range with int arguments
			// excludes the upper bound, so the draw runs from 0 to 9.
			int potentialTypeStep = 0;
			for ( int i = 0; i < numTypes; ++i )
			{
				//Ensure the maps are not inc.
				if ( ( m_FreeGiftTypes[i].m_SoomlaID == "currency_maps") && ( numMapsCollected >= 3 ) )
				{
					continue;
				}

				//Count weighting to see if we're in it
				potentialTypeStep = potentialTypeStep + m_FreeGiftTypes[i].m_Weighting;
				// When the last type is not skipped it is taken whatever the draw, so a draw that
				// outruns the steps still selects a type.
				if ( (typeWeightedRnd < potentialTypeStep) ||
					 (i == (numTypes - 1)) )	//Fallback shouldn't be necessary but weightings may change)
				{
					//This is the chosen type, now calc the chosen item
					chosenType = i;

					//Count up the weightings
					int weightAccum = 0;
					int numItems = m_FreeGiftTypes[chosenType].m_Items.Length;
					for ( int k = 0; k < numItems; ++k )
					{
						//Ensure items are within number of items left to be rewarded
						if ( ( m_FreeGiftTypes[chosenType].m_SoomlaID == "currency_maps") && ( m_FreeGiftTypes[chosenType].m_Items[k].m_Amount > remainingMaps ) )
						{
							continue;
						}

						// Item weights are summed the same way, leaving out map items whose amount
						// exceeds the remaining maps; with 2 remaining, an item of amount 3 is
						// excluded.
						weightAccum = weightAccum + m_FreeGiftTypes[chosenType].m_Items[k].m_Weighting;
					}

					//Now see if in range
					int itemWeightedRnd = UnityEngine.Random.Range(0, weightAccum );
					int potentialItemStep = 0;
					for ( int j = 0; j < numItems; ++j )
					{
						//Ensure items are within number of items left to be rewarded
						if ( ( m_FreeGiftTypes[chosenType].m_SoomlaID == "currency_maps") && ( m_FreeGiftTypes[chosenType].m_Items[j].m_Amount > remainingMaps ) )
						{
							continue;
						}

						potentialItemStep = potentialItemStep + m_FreeGiftTypes[chosenType].m_Items[j].m_Weighting;
						if ( (itemWeightedRnd < potentialItemStep )  ||
							 (j == (numItems - 1)) )
						{
							//In range, this is the chosen item
							chosenItem = j;
							break;
						}
					}
					// Stops after the first matching type, so only one type and one item are
					// chosen.
					break;
				}
			}
		}

		// Every path reaches this point; chosenType and chosenItem stay 0 if the weighted loop
		// never selects anything.
		soomlaID = m_FreeGiftTypes[chosenType].m_SoomlaID;
		amount = m_FreeGiftTypes[chosenType].m_Items[chosenItem].m_Amount ;

		if ( soomlaID == "currency_maps" )
		{
			// The amount is checked again against the current map count; 2 remaining with an
			// amount of 3 gives 2, and a result of 0 switches the gift to type 0 item 0.
			int remainingMaps = (3 - cTapesDisplay.GetLockerKeysCollected());
			if ( amount > remainingMaps )
			{
				amount = remainingMaps;
			}

			//If zero, set to 1 coin
			if ( amount == 0 )
			{
				chosenType = 0;
				chosenItem = 0;
				soomlaID = m_FreeGiftTypes[chosenType].m_SoomlaID;
				amount = m_FreeGiftTypes[chosenType].m_Items[chosenItem].m_Amount ;
			}
		}

		// With giveGift false only the choice is returned, and the caller must grant the gift and
		// call MarkGiftAsCollected itself, as cFreeGiftScreen does.
		if ( giveGift )
		{
			if ( soomlaID.Equals( "currency_maps" ) )
			{
				// Maps, coins and all other IDs each take their own grant path.
				cTapesDisplay.IncreaseLockerKeysCollected( "Free Gift Reward", amount, false );
			}
			else if ( soomlaID.Equals( "currency_coins" ) )
			{
				cMasterManager.GetInstance().m_CoinDisplay.GiveCurrency( cCurrencyDisplay.eReason.FREE_GIFT_REWARD, amount );
			}
			else
			{
				cMasterManager.GetInstance().m_StoreManager.GiveItemForFree( soomlaID, amount, "Free Gift Reward", false );
			}

			//Handle save data and notifications
			CollectedFreeGift();
		}
	}

	//==============================================================================
	public void MarkGiftAsCollected()
	{
		// For callers that granted the gift themselves: this records collection and restarts the
		// timer without granting anything.
		CollectedFreeGift();
	}

	//==============================================================================
	public void SetTimeRemainingToZero()
	{
		// Makes IsFreeGiftReady true until the next recalculation from save data; the save data
		// itself is not changed.
		m_TimeRemaining = 0;
	}

	//==============================================================================
	public int GetTotalFreeGiftReduction()
	{
		int totalReduction = 0;

		// Walks every enum value from 0 up to NUM_SETS - 1 and adds the reduction of each
		// completed set.
		for ( int i = 0; i < (int)cCharacterManager.eCharacterSets.NUM_SETS; ++i )
		{
			if ( cMasterManager.GetInstance().m_CharacterManager.HasCompletedSet( (cCharacterManager.eCharacterSets)i ) )
			{
				totalReduction += GetFreeGiftReduction( (cCharacterManager.eCharacterSets)i );
			}
		}

		return totalReduction;
	}

	//==============================================================================
	public int GetFreeGiftReduction( cCharacterManager.eCharacterSets characterSet )
	{
		//Quick check to see if completed
		switch ( characterSet )
		{
		// Maps each set to its own tweakable value; sets with no case give 0.
		case cCharacterManager.eCharacterSets.STANDARD:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Pirates;
		case cCharacterManager.eCharacterSets.AZTECS:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Aztec;
		case cCharacterManager.eCharacterSets.ARABIANS:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Arabian;
		case cCharacterManager.eCharacterSets.CATS:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Cats;
		case cCharacterManager.eCharacterSets.ORIENTALS:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Oriental;
		case cCharacterManager.eCharacterSets.ZOMBIES:
			return cMasterManager.GetInstance().m_TweakablesManager.m_FreeGiftReduction_Zombie;
		default:
			break;
		}

		return 0;
	}
}
