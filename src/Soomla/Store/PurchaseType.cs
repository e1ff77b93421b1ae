using System;
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store
{
	/// <summary>
	/// This class acts as a container for the various types of PurchaseTypes.
	/// </summary>
	public abstract class PurchaseType {

		/// <summary>
		/// You can't create a single PurchaseType, you must select a specific type.
		/// </summary>
		public PurchaseType() {}

		/// <summary>
		/// Method to initiate a purchase using this PurchaseType.
		/// </summary>
		public abstract void Buy(String payload);

		public abstract String GetPrice();

		public abstract bool CanAfford();

		/// <summary>
		/// The item this purchase type buys; set by the owning item, not by this class.
		/// </summary>
		public PurchasableVirtualItem AssociatedItem;
	}
}
