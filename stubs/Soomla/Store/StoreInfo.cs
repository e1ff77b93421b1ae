// Stand-in for the Soomla Store library: catalogue (IStoreAssets, StoreInfo), inventory, balances in PlayerPrefs, store events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>
	/// The store's events; handlers are added with += as on the device.
	/// </summary>
	public static class StoreEvents
	{
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate {};
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate {};
		public static Action<EquippableVG> OnGoodEquipped = delegate {};
		public static Action<EquippableVG> OnGoodUnEquipped = delegate {};
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate {};
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate {};
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate {};
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate {};
		public static Action<int> OnUnexpectedStoreError = delegate {};
	}

	/// <summary>
	/// The catalogue loaded from an IStoreAssets, looked up by item id.
	/// </summary>
	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		public static List<VirtualCategory> Categories = new List<VirtualCategory>();

		static Dictionary<string, VirtualItem> s_Items = new Dictionary<string, VirtualItem>();
		static Dictionary<string, VirtualCategory> s_GoodsCategories = new Dictionary<string, VirtualCategory>();

		public static void SetStoreAssets(IStoreAssets storeAssets)
		{
			Currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
			Goods = new List<VirtualGood>(storeAssets.GetGoods());
			CurrencyPacks = new List<VirtualCurrencyPack>(storeAssets.GetCurrencyPacks());
			Categories = new List<VirtualCategory>(storeAssets.GetCategories());

			s_Items.Clear();
			foreach (VirtualCurrency currency in Currencies)
				s_Items[currency.ItemId] = currency;
			foreach (VirtualCurrencyPack pack in CurrencyPacks)
				s_Items[pack.ItemId] = pack;
			foreach (VirtualGood good in Goods)
				s_Items[good.ItemId] = good;

			s_GoodsCategories.Clear();
			foreach (VirtualCategory category in Categories)
				foreach (string itemId in category.GoodItemIds)
					s_GoodsCategories[itemId] = category;
		}

		/// <summary>
		/// The item with this id, or null when the catalogue has none.
		/// </summary>
		public static VirtualItem GetItemByItemId(string itemId)
		{
			// An unknown id gives null in this stub, unlike Soomla, which throws
			// VirtualItemNotFoundException; StoreInventory and the purchase types then fail with a
			// NullReferenceException instead.
			VirtualItem item;
			s_Items.TryGetValue(itemId, out item);
			return item;
		}

		/// <summary>
		/// The category listing this id, or null.
		/// </summary>
		public static VirtualCategory GetCategoryForVirtualGood(string goodItemId)
		{
			VirtualCategory category;
			s_GoodsCategories.TryGetValue(goodItemId, out category);
			return category;
		}
	}

	/// <summary>
	/// Balances and equipped flags, kept in PlayerPrefs.
	/// </summary>
	public static class VirtualItemStorage
	{
		public static int GetBalance(string itemId)
		{
			return PlayerPrefs.GetInt("soomla.store.balance." + itemId, 0);
		}

		public static int SetBalance(string itemId, int balance)
		{
			// This stub only writes the balance to PlayerPrefs and raises no event, unlike
			// Soomla's storage, which also raises the balance-changed store event when it sets a
			// balance.
			PlayerPrefs.SetInt("soomla.store.balance." + itemId, balance);
			return balance;
		}

		public static bool IsEquipped(string itemId)
		{
			return PlayerPrefs.GetInt("soomla.store.equipped." + itemId, 0) == 1;
		}

		public static void SetEquipped(string itemId, bool equipped)
		{
			PlayerPrefs.SetInt("soomla.store.equipped." + itemId, equipped ? 1 : 0);
		}
	}

	/// <summary>
	/// Item-id front door to the inventory.
	/// </summary>
	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId)
		{
			return StoreInfo.GetItemByItemId(itemId).GetBalance();
		}

		public static void TakeItem(string itemId, int amount)
		{
			StoreInfo.GetItemByItemId(itemId).Take(amount);
		}

		public static bool CanAfford(string itemId)
		{
			return ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).CanAfford();
		}

		public static void BuyItem(string itemId, string payload)
		{
			((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).Buy(payload);
		}

		public static void EquipVirtualGood(string goodItemId)
		{
			((EquippableVG)StoreInfo.GetItemByItemId(goodItemId)).Equip();
		}
	}

	public static class SoomlaStore
	{
		public static bool Initialized;

		/// <summary>
		/// Loads the catalogue; balances already saved stay.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
		}
	}
}
