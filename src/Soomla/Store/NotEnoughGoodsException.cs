using System;

namespace Soomla.Store {

	/// <summary>
	/// This exception is thrown when a user tries to equip a virtual good while he doesn't have any of that
	/// good in his inventory.
	/// (For more information, see <see cref="StoreInventory.EquipVirtualGood"/>)
	/// </summary>
	public class NotEnoughGoodsException : Exception {

    	/// <summary>
    	/// Used when no item id is known; the other constructor names the item in the message.
    	/// </summary>
    	public NotEnoughGoodsException() : base("You tried to equip virtual good but you don't have any of it.") {}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="itemId">
		/// Item id of the virtual good you tried to equip.
		/// </param>
		public NotEnoughGoodsException(string itemId) : base("You tried to equip virtual good with itemId: " + itemId + " but you don't have any of it.") {}
	}
}
