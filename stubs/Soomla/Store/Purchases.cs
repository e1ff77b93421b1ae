// Stand-in for the Soomla Store library: the two purchase types (real-money market billing, virtual currency).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
	/// <summary>
	/// Bought with real money through the platform's billing. There is no billing here: every purchase
	/// answers unpaid (OnMarketPurchaseCancelled) unless a test sets s_TestMarketAnswersPaid.
	/// </summary>
	public class PurchaseWithMarket : PurchaseType
	{
		/// <summary>
		/// Test hook only: when true the market answers paid. Nothing in the game or the host sets it.
		/// </summary>
		public static bool s_TestMarketAnswersPaid = false;

		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, price))
		{
		}

		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}

		public override void Buy(String payload)
		{
			StoreEvents.OnMarketPurchaseStarted(AssociatedItem);
			if (!s_TestMarketAnswersPaid)
			{
				StoreEvents.OnMarketPurchaseCancelled(AssociatedItem);
				return;
			}
			AssociatedItem.Give(1);
			StoreEvents.OnMarketPurchase(AssociatedItem, "test-token-" + MarketItem.ProductId, new Dictionary<string, string>());
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}

		public override String GetPrice()
		{
			return MarketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
		}

		public override bool CanAfford()
		{
			return true;
		}
	}

	/// <summary>
	/// Bought with Amount of another item (a currency): takes the price or throws NotEnoughGoodsException.
	/// </summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		public override void Buy(String payload)
		{
			VirtualItem target = StoreInfo.GetItemByItemId(TargetItemId);
			if (target.GetBalance() < Amount)
				throw new NotEnoughGoodsException(TargetItemId);
			target.Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}

		public override String GetPrice()
		{
			return Amount.ToString();
		}

		public override bool CanAfford()
		{
			return StoreInfo.GetItemByItemId(TargetItemId).GetBalance() >= Amount;
		}
	}
}
