// Stand-in for the Soomla Store library: the virtual item types (currencies, goods, packs, categories, market items).
using System.Collections.Generic;
using Soomla;

namespace Soomla.Store
{
	/// <summary>
	/// Any item with a balance kept on the device.
	/// </summary>
	public abstract class VirtualItem : SoomlaEntity<VirtualItem>
	{
		protected VirtualItem(string name, string description, string itemId) : base(name, description, itemId)
		{
		}

		public string ItemId
		{
			get { return _id; }
		}

		public virtual int GetBalance()
		{
			return VirtualItemStorage.GetBalance(ItemId);
		}

		public abstract int Give(int amount, bool notify = true);

		public abstract int Take(int amount, bool notify = true);
	}

	/// <summary>
	/// An item that can be bought, with the PurchaseType saying how it is paid for.
	/// </summary>
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			PurchaseType.AssociatedItem = this;
		}

		/// <summary>
		/// Goods that may not be bought again (owned lifetime goods) answer false.
		/// </summary>
		protected virtual bool CanBuy()
		{
			return true;
		}

		public bool CanAfford()
		{
			return PurchaseType.CanAfford();
		}

		public void Buy(string payload)
		{
			if (!CanBuy())
				return;
			PurchaseType.Buy(payload);
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
		{
		}

		public override int Give(int amount, bool notify = true)
		{
			int balance = VirtualItemStorage.SetBalance(ItemId, GetBalance() + amount);
			if (notify)
				StoreEvents.OnCurrencyBalanceChanged(this, balance, amount);
			return balance;
		}

		public override int Take(int amount, bool notify = true)
		{
			int balance = VirtualItemStorage.SetBalance(ItemId, GetBalance() - amount);
			if (notify)
				StoreEvents.OnCurrencyBalanceChanged(this, balance, -amount);
			return balance;
		}
	}

	/// <summary>
	/// A pack has no balance of its own: giving it gives its currency amount.
	/// </summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		public override int GetBalance()
		{
			return 0;
		}

		public override int Give(int amount, bool notify = true)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Give(CurrencyAmount * amount, notify);
		}

		public override int Take(int amount, bool notify = true)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Take(CurrencyAmount * amount, notify);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}

		public override int Give(int amount, bool notify = true)
		{
			int balance = VirtualItemStorage.SetBalance(ItemId, GetBalance() + amount);
			if (notify)
				StoreEvents.OnGoodBalanceChanged(this, balance, amount);
			return balance;
		}

		public override int Take(int amount, bool notify = true)
		{
			int balance = VirtualItemStorage.SetBalance(ItemId, GetBalance() - amount);
			if (notify)
				StoreEvents.OnGoodBalanceChanged(this, balance, -amount);
			return balance;
		}
	}

	/// <summary>
	/// Bought and used up any number of times.
	/// </summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>
	/// Owned once: the balance is 0 or 1.
	/// </summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}

		protected override bool CanBuy()
		{
			return GetBalance() < 1;
		}

		public override int Give(int amount, bool notify = true)
		{
			if (amount > 1)
				amount = 1;
			if (GetBalance() >= 1)
				return 1;
			return base.Give(amount, notify);
		}

		public override int Take(int amount, bool notify = true)
		{
			if (amount > 1)
				amount = 1;
			if (GetBalance() <= 0)
				return 0;
			return base.Take(amount, notify);
		}
	}

	/// <summary>
	/// A lifetime good that can be equipped; under CATEGORY equipping it unequips the others of its category.
	/// </summary>
	public class EquippableVG : LifetimeVG
	{
		public enum EquippingModel
		{
			LOCAL,
			CATEGORY,
			GLOBAL
		}

		public EquippingModel Equipping;

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}

		public bool IsEquipped()
		{
			return VirtualItemStorage.IsEquipped(ItemId);
		}

		public void Equip(bool notify = true)
		{
			if (GetBalance() <= 0)
				throw new NotEnoughGoodsException(ItemId);

			if (Equipping != EquippingModel.LOCAL)
			{
				List<string> others = new List<string>();
				if (Equipping == EquippingModel.GLOBAL)
				{
					foreach (VirtualGood good in StoreInfo.Goods)
						others.Add(good.ItemId);
				}
				else
				{
					VirtualCategory category = StoreInfo.GetCategoryForVirtualGood(ItemId);
					if (category != null)
						others.AddRange(category.GoodItemIds);
				}
				foreach (string otherId in others)
				{
					EquippableVG other = StoreInfo.GetItemByItemId(otherId) as EquippableVG;
					if (other != null && other != this && other.IsEquipped())
						other.Unequip(notify);
				}
			}

			VirtualItemStorage.SetEquipped(ItemId, true);
			if (notify)
				StoreEvents.OnGoodEquipped(this);
		}

		public void Unequip(bool notify = true)
		{
			VirtualItemStorage.SetEquipped(ItemId, false);
			if (notify)
				StoreEvents.OnGoodUnEquipped(this);
		}

		public override int Take(int amount, bool notify = true)
		{
			int balance = base.Take(amount, notify);
			if (balance <= 0 && IsEquipped())
				Unequip(notify);
			return balance;
		}
	}

	/// <summary>
	/// An upgrade level of another good (GoodItemId).
	/// </summary>
	public class UpgradeVG : LifetimeVG
	{
		public string GoodItemId;

		/// <summary>
		/// Unlike Soomla's UpgradeVG, this stub keeps no previous or next upgrade ids. Giving or
		/// taking it only changes its own 0-or-1 balance, as any LifetimeVG does, and never records
		/// it as the current upgrade level of GoodItemId.
		/// </summary>
		public UpgradeVG(string goodItemId, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
		}
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	/// <summary>
	/// A product on the platform's billing market.
	/// </summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
