using System;
using UnityEngine;
using Soomla.Store;

namespace ElneRex.Store
{
	/// <summary>
	/// The game's front door to the Soomla store: builds the FatStore catalogue at start, reads and changes
	/// balances, grants free items, and buys items, raising OnCantAffordVirtualItem when the player is short.
	/// </summary>
	public class cFatStoreManager : MonoBehaviour
	{
		public static event Action<string, int, string>				OnGiveCurrencyForFree;		// currency id, amount, reason
		public static event Action<string, string, bool>			OnGiveItemForFree;			// item id, reason, silent
		public static event Action<string, string, int, int>		OnCantAffordVirtualItem;	// item id, currency id, cost, amount needed

		private static cFatStoreManager	m_Instance = null;

		private bool					m_bMarketPurchaseInProgress = false;

		//-------------------------------------------------------------------------
		public static cFatStoreManager GetInstance()
		{
			return m_Instance;
		}

		//-------------------------------------------------------------------------
		void Awake()
		{
			if( m_Instance != null && m_Instance != this )
			{
				DestroyImmediate( gameObject );
				return;
			}
			m_Instance = this;

			SoomlaStore.Initialize( new FatStore() );

			StoreEvents.OnMarketPurchaseStarted		+= OnMarketPurchaseStarted;
			StoreEvents.OnMarketPurchase			+= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled	+= OnMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedStoreError		+= OnUnexpectedStoreError;
		}

		//-------------------------------------------------------------------------
		void OnDestroy()
		{
			if( m_Instance != this )
				return;

			StoreEvents.OnMarketPurchaseStarted		-= OnMarketPurchaseStarted;
			StoreEvents.OnMarketPurchase			-= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled	-= OnMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedStoreError		-= OnUnexpectedStoreError;
			m_Instance = null;
		}

		//-------------------------------------------------------------------------
		public int GetItemBalance( string itemId )
		{
			return StoreInventory.GetItemBalance( itemId );
		}

		//-------------------------------------------------------------------------
		// Currencies raise OnGiveCurrencyForFree; goods and packs raise OnGiveItemForFree.
		//-------------------------------------------------------------------------
		public void GiveItemForFree( string itemId, int amount, string reason, bool bSilent = false )
		{
			VirtualItem item = StoreInfo.GetItemByItemId( itemId );
			item.Give( amount );

			if( item is VirtualCurrency )
			{
				if( OnGiveCurrencyForFree != null )
					OnGiveCurrencyForFree( itemId, amount, reason );
			}
			else if( OnGiveItemForFree != null )
			{
				OnGiveItemForFree( itemId, reason, bSilent );
			}
		}

		//-------------------------------------------------------------------------
		// The amount's sign is ignored: callers pass either the amount to take or the negative change.
		//-------------------------------------------------------------------------
		public void TakeItem( string itemId, int amount, string reason )
		{
			StoreInventory.TakeItem( itemId, Mathf.Abs( amount ) );
		}

		//-------------------------------------------------------------------------
		public bool CanAffordItem( PurchasableVirtualItem item )
		{
			return item.CanAfford();
		}

		//-------------------------------------------------------------------------
		// Virtual price (amount of the currency) or market price.
		//-------------------------------------------------------------------------
		public double GetItemCostAsDouble( string itemId )
		{
			PurchaseType purchaseType = ((PurchasableVirtualItem)StoreInfo.GetItemByItemId( itemId )).PurchaseType;

			if( purchaseType is PurchaseWithVirtualItem )
				return ((PurchaseWithVirtualItem)purchaseType).Amount;

			return ((PurchaseWithMarket)purchaseType).MarketItem.Price;
		}

		//-------------------------------------------------------------------------
		public bool IsAnyPurchaseInProgress()
		{
			return m_bMarketPurchaseInProgress;
		}

		//-------------------------------------------------------------------------
		// Buys an item with its purchase type. Returns false when the player can't afford it (and
		// OnCantAffordVirtualItem is raised) or a market purchase is already running. A market purchase
		// answers through the store events; the return value says only that it was asked.
		//-------------------------------------------------------------------------
		public bool BuyItem( string itemId, string payload = "" )
		{
			if( m_bMarketPurchaseInProgress )
				return false;

			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId( itemId );
			try
			{
				item.Buy( payload );
			}
			catch( NotEnoughGoodsException )
			{
				PurchaseWithVirtualItem price = (PurchaseWithVirtualItem)item.PurchaseType;
				int balance = StoreInventory.GetItemBalance( price.TargetItemId );

				if( OnCantAffordVirtualItem != null )
					OnCantAffordVirtualItem( itemId, price.TargetItemId, price.Amount, price.Amount - balance );
				return false;
			}
			return true;
		}

		//-------------------------------------------------------------------------
		void OnMarketPurchaseStarted( PurchasableVirtualItem pvi )
		{
			m_bMarketPurchaseInProgress = true;
		}

		void OnMarketPurchase( PurchasableVirtualItem pvi, string token, System.Collections.Generic.Dictionary<string, string> extra )
		{
			m_bMarketPurchaseInProgress = false;
		}

		void OnMarketPurchaseCancelled( PurchasableVirtualItem pvi )
		{
			m_bMarketPurchaseInProgress = false;
		}

		// Code 1 only reports that the verification connection is allowed; any other code ends the purchase.
		void OnUnexpectedStoreError( int errorCode )
		{
			if( errorCode != 1 )
				m_bMarketPurchaseInProgress = false;
		}
	}
}
