using System.Collections.Generic;
using Soomla.Store;

namespace ElneRex.Store
{
	/// <summary>
	/// Store catalogue handed to Soomla at initialisation. Every item ID here becomes the key under
	/// which Soomla stores that item's balance on the device, so renaming an ID leaves existing
	/// players' balances under the old key.
	/// </summary>
	public class FatStore : IStoreAssets
	{
		/// <summary>
		/// Soomla compares this number with the one it last saved and reloads the catalogue
		/// metadata only when it differs. Raise it whenever items, prices or categories change, or
		/// devices keep the old definitions.
		/// </summary>
		public int GetVersion()
		{
			return 11;
		}

		/// <summary>
		/// Every currency that a pack or a PurchaseWithVirtualItem refers to by item ID must appear
		/// in this list, so that Soomla can resolve the ID.
		/// </summary>
		public VirtualCurrency[] GetCurrencies()
		{
			return new VirtualCurrency[]{ COINS_CURRENCY, SPADES_CURRENCY, MAPS_CURRENCY };
		}

		/// <summary>
		/// Only the goods listed here are registered with Soomla. A good defined below but left out
		/// of this array is not part of the catalogue Soomla loads.
		/// </summary>
		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[] { DOOR_OPEN_01_GOOD, XMTS_OPEN_GOOD, REMOVE_ADVERTS_01_GOOD, CONTINUE_FOR_COINS_GOOD, CHARACTER_SET_PIRATES_GOOD, CHARACTER_SET_AZTEC_GOOD, CHARACTER_SET_ARABIAN_GOOD, CHARACTER_SET_FELINE_GOOD, CHARACTER_SET_ORIENTAL_GOOD, CHARACTER_DRAKE_GOOD, CHARACTER_MORGAN_GOOD, CHARACTER_JOHN_GOOD, CHARACTER_TUMEN_GOOD, CHARACTER_YAOTL_GOOD, CHARACTER_QUAUHTLI_GOOD, CHARACTER_ARUJ_GOOD, CHARACTER_NASIM_GOOD, CHARACTER_TURGUT_GOOD, CHARACTER_PASHA_GOOD, CHARACTER_GARFI_GOOD, CHARACTER_MONTY_GOOD, CHARACTER_GRUMPY_GOOD, CHARACTER_MARU_GOOD, CHARACTER_CHENG_GOOD, CHARACTER_XINGBA_GOOD, CHARACTER_KAGETAKA_GOOD, CHARACTER_ZHI_GOOD, CHARACTER_BARNACLE_GOOD, CHARACTER_CORAL_GOOD, CHARACTER_STARFISH_GOOD, CHARACTER_SEAWEED_GOOD, CHARACTER_CAPTAIN_BLACKBEARD_GOOD, CHARACTER_CAPTAIN_MOCTEZUMA_GOOD, CHARACTER_CAPTAIN_OSMAN_GOOD, CHARACTER_CAPTAIN_CALICOJACK_GOOD, CHARACTER_CAPTAIN_AHPAK_GOOD, CHARACTER_CAPTAIN_DAVYJONES_GOOD };
		}

		/// <summary>
		/// Currency packs are registered separately from goods. Each pack's currency ID must match
		/// a currency returned by GetCurrencies.
		/// </summary>
		public VirtualCurrencyPack[] GetCurrencyPacks()
		{
			return new VirtualCurrencyPack[] { COIN_PACK_SMALL_GOOD, COIN_PACK_MEDIUM_GOOD, COIN_PACK_LARGE_GOOD, COIN_PACK_HUGE_GOOD, COIN_PACK_HUMONGOUS_GOOD, SPADE_PACK_SMALL_GOOD, SPADE_PACK_MEDIUM_GOOD, SPADE_PACK_FOR_COINS_GOOD };
		}

		/// <summary>
		/// Categories group item IDs for the shop and set the scope of the CATEGORY equipping
		/// model, under which equipping one character unequips the others.
		/// </summary>
		public VirtualCategory[] GetCategories()
		{
			return new VirtualCategory[]{ DEALS_CATEGORY, DOORS_CATEGORY, ADVERTS_CATEGORY, CHARACTERS_CATEGORY, CURRENCYPACKS_CATEGORY, XMTS_CATEGORY, CONTINUE_CATEGORY};
		}

		// Currencies
		public const string COINS_CURRENCY_ITEM_ID = "currency_coins";
		/// <summary>
		/// The description is left empty because the shop shows the name and the balance only.
		/// </summary>
		public static VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
			"Coins",					// Name
			"",									// Description
			COINS_CURRENCY_ITEM_ID				// Item ID
		);

		public const string SPADES_CURRENCY_ITEM_ID = "currency_spades";
		public static VirtualCurrency SPADES_CURRENCY = new VirtualCurrency(
			"Spades",							// Name
			"",									// Description
			SPADES_CURRENCY_ITEM_ID				// Item ID
		);

		public const string MAPS_CURRENCY_ITEM_ID = "currency_maps";
		public static VirtualCurrency MAPS_CURRENCY = new VirtualCurrency(
			"Map Pieces",						// Name
			"",									// Description
			MAPS_CURRENCY_ITEM_ID				// Item ID
		);

		// Currency Packs
		public const string COIN_PACK_SMALL_ITEM_ID = "bp_smallpackofcoins";
		/// <summary>
		/// The pack name is the coin amount written as text. Keep it equal to the amount argument,
		/// or the shop label and the credited amount disagree. At 0.99 this pack gives about 151
		/// coins per unit of money.
		/// </summary>
		public static VirtualCurrencyPack COIN_PACK_SMALL_GOOD = new VirtualCurrencyPack(
			"150",											// Name
			"",												// Description
			COIN_PACK_SMALL_ITEM_ID,						// Item ID
			150,											// Number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,							// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(COIN_PACK_SMALL_ITEM_ID, 0.99))	// Purchase type
		);

		public const string COIN_PACK_MEDIUM_ITEM_ID = "bp_mediumpackofcoins";
		/// <summary>
		/// 425 coins for 1.99 is about 214 coins per unit of money, a better rate than the small
		/// pack.
		/// </summary>
		public static VirtualCurrencyPack COIN_PACK_MEDIUM_GOOD = new VirtualCurrencyPack(
			"425",											// Name
			"",												// Description
			COIN_PACK_MEDIUM_ITEM_ID,						// Item ID
			425,											// Number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,							// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(COIN_PACK_MEDIUM_ITEM_ID, 1.99))	// Purchase type
		);

		public const string COIN_PACK_LARGE_ITEM_ID = "bp_largepackofcoins";
		/// <summary>
		/// 1450 coins for 2.99 is about 485 coins per unit of money.
		/// </summary>
		public static VirtualCurrencyPack COIN_PACK_LARGE_GOOD = new VirtualCurrencyPack(
			"1450",											// Name
			"",												// Description
			COIN_PACK_LARGE_ITEM_ID,						// Item ID
			1450,											// Number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,							// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(COIN_PACK_LARGE_ITEM_ID, 2.99))	// Purchase type
		);

		public const string COIN_PACK_HUGE_ITEM_ID = "bp_hugepackofcoins";
		/// <summary>
		/// 4500 coins for 9.99 is about 450 coins per unit of money.
		/// </summary>
		public static VirtualCurrencyPack COIN_PACK_HUGE_GOOD = new VirtualCurrencyPack(
			"4500",											// Name
			"",												// Description
			COIN_PACK_HUGE_ITEM_ID,							// Item ID
			4500,											// Number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,							// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(COIN_PACK_HUGE_ITEM_ID, 9.99))	// Purchase type
		);

		/// <summary>
		/// The constant name and the ID string differ in wording. The ID string is what stores and
		/// balances use, so it must stay as it is.
		/// </summary>
		public const string COIN_PACK_HUMONGOUS_ITEM_ID = "bp_enormouspackofcoins";
		/// <summary>
		/// 15000 coins for 19.99 is about 750 coins per unit of money, the best rate of the coin
		/// packs. The amount equals the price of the most expensive captain.
		/// </summary>
		public static VirtualCurrencyPack COIN_PACK_HUMONGOUS_GOOD = new VirtualCurrencyPack(
			"15000",										// Name
			"",												// Description
			COIN_PACK_HUMONGOUS_ITEM_ID,					// Item ID
			15000,											// Number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,							// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(COIN_PACK_HUMONGOUS_ITEM_ID, 19.99))	// Purchase type
		);

		public const string SPADE_PACK_SMALL_ITEM_ID = "bp_emergencyspades";
		/// <summary>
		/// 50 spades for 0.99. Spades pay for XMTS digs at 1 each, so this pack gives 50 digs.
		/// </summary>
		public static VirtualCurrencyPack SPADE_PACK_SMALL_GOOD = new VirtualCurrencyPack(
			"50",											// Name
			"",												// Description
			SPADE_PACK_SMALL_ITEM_ID,						// Item ID
			50,												// Number of currencies in the pack
			SPADES_CURRENCY_ITEM_ID,						// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(SPADE_PACK_SMALL_ITEM_ID, 0.99))	// Purchase type
		);

		public const string SPADE_PACK_MEDIUM_ITEM_ID = "bp_lifetimespades";
		/// <summary>
		/// 250 spades for 1.99, which is five times the small spade pack for about twice the price.
		/// </summary>
		public static VirtualCurrencyPack SPADE_PACK_MEDIUM_GOOD = new VirtualCurrencyPack(
			"250",											// Name
			"",												// Description
			SPADE_PACK_MEDIUM_ITEM_ID,						// Item ID
			250,											// Number of currencies in the pack
			SPADES_CURRENCY_ITEM_ID,						// The currency associated with this pack
			new PurchaseWithMarket(new MarketItem(SPADE_PACK_MEDIUM_ITEM_ID, 1.99))	// Purchase type
		);

		public const string SPADE_PACK_FOR_COINS_ITEM_ID = "bp_spadesforcoins";
		/// <summary>
		/// Converts coins into spades without real money. Each purchase costs 25 coins and credits
		/// 1 spade, so 10 spades cost 250 coins. If the balance is under 25 coins, Soomla refuses
		/// the purchase.
		/// </summary>
		public static VirtualCurrencyPack SPADE_PACK_FOR_COINS_GOOD = new VirtualCurrencyPack(
			"1",											// Name
			"",												// Description
			SPADE_PACK_FOR_COINS_ITEM_ID,						// Item ID
			1,												// Number of currencies in the pack
			SPADES_CURRENCY_ITEM_ID,						// The currency associated with this pack
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 25)	// Purchase type purchaseable by currency
		);

		// Goods
		public const string DOOR_OPEN_01_ITEM_ID = "door_open_01"; 
		/// <summary>
		/// A single-use good: each purchase adds one to its balance, and the game consumes it by
		/// taking balance away. Each purchase costs one map piece.
		/// </summary>
		public static VirtualGood DOOR_OPEN_01_GOOD = new SingleUseVG(
			"Door Open",								// Name
			"Open a Door",								// Description
			DOOR_OPEN_01_ITEM_ID,						// Item ID
			new PurchaseWithVirtualItem(MAPS_CURRENCY_ITEM_ID, 1)	// Purchase type purchaseable by currency
		);

		public const string XMTS_OPEN_ITEM_ID = "xmts_open"; 
		/// <summary>
		/// Each dig costs 1 spade. Because it is single use, the balance rises with every purchase
		/// until the game takes it.
		/// </summary>
		public static VirtualGood XMTS_OPEN_GOOD = new SingleUseVG(
			"XMTS",											// Name
			"Dig up prize",									// Description
			XMTS_OPEN_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(SPADES_CURRENCY_ITEM_ID, 1)	// Purchase type purchaseable by currency
		);
	
		public const string CONTINUE_FOR_COINS_ITEM_ID = "bp_continue_for_coins"; 
		/// <summary>
		/// Costs 100 coins per use, so one small coin pack of 150 covers a single continue with 50
		/// coins left over.
		/// </summary>
		public static VirtualGood CONTINUE_FOR_COINS_GOOD = new SingleUseVG(
			"Continue",									// Name
			"continue for coins",						// Description
			CONTINUE_FOR_COINS_ITEM_ID,					// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 100)	// Purchase type purchaseable by currency
		);

		public const string REMOVE_ADVERTS_01_ITEM_ID = "bp_removeads"; 
		/// <summary>
		/// A lifetime good can be owned only once, and its balance stays at 1 after purchase. The
		/// game can check this balance to decide whether to show adverts. Being a market purchase,
		/// it can be restored from the store on reinstall.
		/// </summary>
		public static VirtualGood REMOVE_ADVERTS_01_GOOD = new LifetimeVG(
			"Remove Adverts",												// Name
			"Remove Ads Forever!",											// Description
			REMOVE_ADVERTS_01_ITEM_ID,										// Item ID
			new PurchaseWithMarket(new MarketItem(REMOVE_ADVERTS_01_ITEM_ID, 1.99))	// Purchase type
		);
		
		// Character Sets
		public const string CHARACTER_SET_PIRATES_ITEM_ID = "bp_pirates"; 
		/// <summary>
		/// The character sets are lifetime market purchases at 0.99 each. The leading '#' in the
		/// name is kept as written, because the shop code may match on it.
		/// </summary>
		public static VirtualGood CHARACTER_SET_PIRATES_GOOD = new LifetimeVG(
			"#Pirates",							// Name
			"#Pirates",							// Description
			CHARACTER_SET_PIRATES_ITEM_ID,		// Item ID
			new PurchaseWithMarket(new MarketItem(CHARACTER_SET_PIRATES_ITEM_ID, 0.99))	// Purchase type
		);
		
		public const string CHARACTER_SET_AZTEC_ITEM_ID = "bp_aztec"; 
		public static VirtualGood CHARACTER_SET_AZTEC_GOOD = new LifetimeVG(
			"#Aztec",							// Name
			"#Aztec",							// Description
			CHARACTER_SET_AZTEC_ITEM_ID,		// Item ID
			new PurchaseWithMarket(new MarketItem(CHARACTER_SET_AZTEC_ITEM_ID, 0.99))	// Purchase type
		);
		
		public const string CHARACTER_SET_ARABIAN_ITEM_ID = "bp_arabian"; 
		public static VirtualGood CHARACTER_SET_ARABIAN_GOOD = new LifetimeVG(
			"#Arabian",							// Name
			"#Arabian",							// Description
			CHARACTER_SET_ARABIAN_ITEM_ID,		// Item ID
			new PurchaseWithMarket(new MarketItem(CHARACTER_SET_ARABIAN_ITEM_ID, 0.99))	// Purchase type
		);
		
		public const string CHARACTER_SET_FELINE_ITEM_ID = "bp_feline"; 
		public static VirtualGood CHARACTER_SET_FELINE_GOOD = new LifetimeVG(
			"#Feline",							// Name
			"#Feline",							// Description
			CHARACTER_SET_FELINE_ITEM_ID,		// Item ID
			new PurchaseWithMarket(new MarketItem(CHARACTER_SET_FELINE_ITEM_ID, 0.99))	// Purchase type
		);
		
		public const string CHARACTER_SET_ORIENTAL_ITEM_ID = "bp_oriental"; 
		public static VirtualGood CHARACTER_SET_ORIENTAL_GOOD = new LifetimeVG(
			"#Oriental",						// Name
			"#Oriental",						// Description
			CHARACTER_SET_ORIENTAL_ITEM_ID,		// Item ID
			new PurchaseWithMarket(new MarketItem(CHARACTER_SET_ORIENTAL_ITEM_ID, 0.99))	// Purchase type
		);

		// Character Goods
		public const string CHARACTER_DRAKE_ITEM_ID = "bp_drake"; 
		/// <summary>
		/// Equippable under the CATEGORY model: equipping this character unequips any other
		/// equippable good in the same category. The purchase names the character's own item ID at
		/// a price of 0.
		/// </summary>
		public static EquippableVG CHARACTER_DRAKE_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Drake",											// Name
			"Drake",											// Description
			CHARACTER_DRAKE_ITEM_ID,									// Item ID
			new PurchaseWithVirtualItem(CHARACTER_DRAKE_ITEM_ID, 0)	// Purchase type purchaseable by currency
		);

		public const string CHARACTER_MORGAN_ITEM_ID = "bp_morgan"; 
		/// <summary>
		/// This form of PurchaseWithMarket takes the product ID and price directly, instead of a
		/// MarketItem. The product ID must still match the app store entry.
		/// </summary>
		public static EquippableVG CHARACTER_MORGAN_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Morgan",											// Name
			"Morgan Crew Member",											// Description
			CHARACTER_MORGAN_ITEM_ID,									// Item ID
			new PurchaseWithMarket(CHARACTER_MORGAN_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_JOHN_ITEM_ID = "bp_john"; 
		public static EquippableVG CHARACTER_JOHN_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#John",											// Name
			"John",											// Description
			CHARACTER_JOHN_ITEM_ID,									// Item ID
			new PurchaseWithMarket(CHARACTER_JOHN_ITEM_ID, 0.99)						// Purchase type
		);

		public const string CHARACTER_TUMEN_ITEM_ID = "bp_tumen"; 
		public static EquippableVG CHARACTER_TUMEN_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Tumen",											// Name
			"Tumen",											// Description
			CHARACTER_TUMEN_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_TUMEN_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_YAOTL_ITEM_ID = "bp_yaotl"; 
		public static EquippableVG CHARACTER_YAOTL_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Yaotl",											// Name
			"Yaotl",										// Description
			CHARACTER_YAOTL_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_YAOTL_ITEM_ID, 0.99)					// Purchase type
		);

		public const string CHARACTER_QUAUHTLI_ITEM_ID = "bp_quauhtli"; 
		public static EquippableVG CHARACTER_QUAUHTLI_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Quauhtli",											// Name
			"Quauhtli",											// Description
			CHARACTER_QUAUHTLI_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_QUAUHTLI_ITEM_ID, 0.99)					// Purchase type
		);
		public const string CHARACTER_ARUJ_ITEM_ID = "bp_aruj"; 
		public static EquippableVG CHARACTER_ARUJ_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Aruj",											// Name
			"Aruj",											// Description
			CHARACTER_ARUJ_ITEM_ID,									// Item ID
			new PurchaseWithMarket(CHARACTER_ARUJ_ITEM_ID, 0.99)						// Purchase type
		);

		public const string CHARACTER_NASIM_ITEM_ID = "bp_nasim"; 
		public static EquippableVG CHARACTER_NASIM_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Nasim",											// Name
			"Nasim",										// Description
			CHARACTER_NASIM_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_NASIM_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_TURGUT_ITEM_ID = "bp_turgut"; 
		public static EquippableVG CHARACTER_TURGUT_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Turgut",											// Name
			"Turgut",											// Description
			CHARACTER_TURGUT_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_TURGUT_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_PASHA_ITEM_ID = "bp_pasha"; 
		public static EquippableVG CHARACTER_PASHA_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Pasha",											// Name
			"Pasha",										// Description
			CHARACTER_PASHA_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_PASHA_ITEM_ID, 0.99)						// Purchase type
		);

		public const string CHARACTER_GARFI_ITEM_ID = "bp_garfi"; 
		public static EquippableVG CHARACTER_GARFI_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Garfi",											// Name
			"Garfi",										// Description
			CHARACTER_GARFI_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_GARFI_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_MONTY_ITEM_ID = "bp_monty"; 
		public static EquippableVG CHARACTER_MONTY_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Monty",											// Name
			"Monty",										// Description
			CHARACTER_MONTY_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_MONTY_ITEM_ID, 0.99)						// Purchase type
		);
		
		public const string CHARACTER_GRUMPY_ITEM_ID = "bp_grumpy"; 
		public static EquippableVG CHARACTER_GRUMPY_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Grumpy",											// Name
			"Grumpy",											// Description
			CHARACTER_GRUMPY_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_GRUMPY_ITEM_ID, 0.99)					// Purchase type
		);

		public const string CHARACTER_MARU_ITEM_ID = "bp_maru"; 
		public static EquippableVG CHARACTER_MARU_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Maru",											// Name
			"Maru",											// Description
			CHARACTER_MARU_ITEM_ID,									// Item ID
			new PurchaseWithMarket(CHARACTER_MARU_ITEM_ID, 0.99)						// Purchase type
		);

		public const string CHARACTER_CHENG_ITEM_ID = "bp_cheng"; 
		public static EquippableVG CHARACTER_CHENG_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Cheng",											// Name
			"Cheng",										// Description
			CHARACTER_CHENG_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_CHENG_ITEM_ID, 0.99)					// Purchase type
		);
		
		public const string CHARACTER_XINGBA_ITEM_ID = "bp_xingba"; 
		public static EquippableVG CHARACTER_XINGBA_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Xingba",											// Name
			"Xingba",											// Description
			CHARACTER_XINGBA_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_XINGBA_ITEM_ID, 0.99)					// Purchase type
		);

		public const string CHARACTER_KAGETAKA_ITEM_ID = "bp_kagetaka"; 
		public static EquippableVG CHARACTER_KAGETAKA_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Kagetaka",											// Name
			"Kagetaka",											// Description
			CHARACTER_KAGETAKA_ITEM_ID,								// Item ID
			new PurchaseWithMarket(CHARACTER_KAGETAKA_ITEM_ID, 0.99)					// Purchase type
		);

		public const string CHARACTER_ZHI_ITEM_ID = "bp_zhi"; 
		public static EquippableVG CHARACTER_ZHI_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Zhi",											// Name
			"Zhi",											// Description
			CHARACTER_ZHI_ITEM_ID,									// Item ID
			new PurchaseWithMarket(CHARACTER_ZHI_ITEM_ID, 0.99)						// Purchase type
		);

		public const string CHARACTER_BARNACLE_ITEM_ID = "bp_barnacle"; 
		/// <summary>
		/// Uses the same purchase form as the other zero-priced characters: the character's own
		/// item ID as the virtual item, and 0 as the amount.
		/// </summary>
		public static EquippableVG CHARACTER_BARNACLE_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Barnacle",										// Name
			"Barnacle",											// Description
			CHARACTER_BARNACLE_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(CHARACTER_BARNACLE_ITEM_ID, 0)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CORAL_ITEM_ID = "bp_coral"; 
		public static EquippableVG CHARACTER_CORAL_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Coral",											// Name
			"Coral",											// Description
			CHARACTER_CORAL_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(CHARACTER_CORAL_ITEM_ID, 0)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_STARFISH_ITEM_ID = "bp_starfish"; 
		public static EquippableVG CHARACTER_STARFISH_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#StarFish",										// Name
			"StarFish",											// Description
			CHARACTER_STARFISH_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(CHARACTER_STARFISH_ITEM_ID, 0)				// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_SEAWEED_ITEM_ID = "bp_seaweed"; 
		public static EquippableVG CHARACTER_SEAWEED_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Seaweed",											// Name
			"Seaweed",											// Description
			CHARACTER_SEAWEED_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(CHARACTER_SEAWEED_ITEM_ID, 0)				// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID = "bp_captain_blackbeard"; 
		/// <summary>
		/// The captains are bought with coins, and their prices climb steeply: 150, 500, 1250,
		/// 3000, 7250 and 15000. A player buying all of them needs 27150 coins.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_BLACKBEARD_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Blackbeard",										// Name
			"Blackbeard",										// Description
			CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 150)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_MOCTEZUMA_ITEM_ID = "bp_captain_moctezuma"; 
		/// <summary>
		/// 500 coins, which is slightly more than one medium coin pack of 425.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_MOCTEZUMA_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#MocteZuma",										// Name
			"MocteZuma",										// Description
			CHARACTER_CAPTAIN_MOCTEZUMA_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 500)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_OSMAN_ITEM_ID = "bp_captain_osman"; 
		/// <summary>
		/// 1250 coins, just under the large coin pack of 1450.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_OSMAN_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#Osman",											// Name
			"Osman",											// Description
			CHARACTER_CAPTAIN_OSMAN_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 1250)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_CALICOJACK_ITEM_ID = "bp_captain_calicojack"; 
		/// <summary>
		/// 3000 coins, for example two large coin packs (2900) plus earned coins.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_CALICOJACK_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#CalicoJack",										// Name
			"CalicoJack",										// Description
			CHARACTER_CAPTAIN_CALICOJACK_ITEM_ID,							// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 3000)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_AHPAK_ITEM_ID = "bp_captain_ahpak"; 
		/// <summary>
		/// 7250 coins, a bit over one and a half huge coin packs of 4500.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_AHPAK_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#AhPak",											// Name
			"AhPak",											// Description
			CHARACTER_CAPTAIN_AHPAK_ITEM_ID,								// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 7250)					// Purchase type purchaseable by currency
		);
		
		public const string CHARACTER_CAPTAIN_DAVYJONES_ITEM_ID = "bp_captain_davyjones"; 
		/// <summary>
		/// 15000 coins, exactly the content of the humongous coin pack.
		/// </summary>
		public static EquippableVG CHARACTER_CAPTAIN_DAVYJONES_GOOD = new EquippableVG(
			EquippableVG.EquippingModel.CATEGORY,						// Equip Category
			"#DavyJones",										// Name
			"DavyJones",										// Description
			CHARACTER_CAPTAIN_DAVYJONES_ITEM_ID,							// Item ID
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 15000)					// Purchase type purchaseable by currency
		);
		

		/// <summary>
		/// Categories list item IDs, not objects. Each ID must belong to a registered good or pack
		/// for the shop to resolve it.
		/// </summary>
		public static VirtualCategory DEALS_CATEGORY = new VirtualCategory (
		"Deals", new List<string>{ CHARACTER_SET_PIRATES_ITEM_ID, CHARACTER_SET_AZTEC_ITEM_ID, CHARACTER_SET_ARABIAN_ITEM_ID, CHARACTER_SET_FELINE_ITEM_ID, CHARACTER_SET_ORIENTAL_ITEM_ID });

		public static VirtualCategory DOORS_CATEGORY = new VirtualCategory (
		"Doors", new List<string>{ DOOR_OPEN_01_ITEM_ID});

		public static VirtualCategory XMTS_CATEGORY = new VirtualCategory (
		"XMTS", new List<string>{ XMTS_OPEN_ITEM_ID});

		public static VirtualCategory CONTINUE_CATEGORY = new VirtualCategory (
			"Continue", new List<string>{ CONTINUE_FOR_COINS_ITEM_ID});
	
		/// <summary>
		/// The category name differs from the currencies it holds. The name is an identifier that
		/// other shop code can look up, so change it only together with those lookups.
		/// </summary>
		public static VirtualCategory CURRENCYPACKS_CATEGORY = new VirtualCategory (
		"Gem_Packs", new List<string>{ COIN_PACK_SMALL_ITEM_ID, COIN_PACK_MEDIUM_ITEM_ID, COIN_PACK_LARGE_ITEM_ID, COIN_PACK_HUGE_ITEM_ID, COIN_PACK_HUMONGOUS_ITEM_ID, SPADE_PACK_SMALL_ITEM_ID, SPADE_PACK_MEDIUM_ITEM_ID, SPADE_PACK_FOR_COINS_ITEM_ID });
	
		public static VirtualCategory ADVERTS_CATEGORY = new VirtualCategory (
		"Adverts", new List<string>{ REMOVE_ADVERTS_01_ITEM_ID});

		/// <summary>
		/// Every character must be listed here. An equippable good under the CATEGORY model that is
		/// missing from this category has no group in which equipping it unequips the others.
		/// </summary>
		public static VirtualCategory CHARACTERS_CATEGORY = new VirtualCategory (
		"Characters", new List<string>{ CHARACTER_DRAKE_ITEM_ID, CHARACTER_MORGAN_ITEM_ID, CHARACTER_JOHN_ITEM_ID, CHARACTER_TUMEN_ITEM_ID, CHARACTER_YAOTL_ITEM_ID, CHARACTER_QUAUHTLI_ITEM_ID, CHARACTER_ARUJ_ITEM_ID, CHARACTER_NASIM_ITEM_ID, CHARACTER_TURGUT_ITEM_ID, CHARACTER_PASHA_ITEM_ID, CHARACTER_GARFI_ITEM_ID, CHARACTER_MONTY_ITEM_ID, CHARACTER_GRUMPY_ITEM_ID, CHARACTER_MARU_ITEM_ID, CHARACTER_CHENG_ITEM_ID, CHARACTER_XINGBA_ITEM_ID, CHARACTER_KAGETAKA_ITEM_ID, CHARACTER_ZHI_ITEM_ID, CHARACTER_BARNACLE_ITEM_ID, CHARACTER_CORAL_ITEM_ID, CHARACTER_STARFISH_ITEM_ID, CHARACTER_SEAWEED_ITEM_ID, CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID, CHARACTER_CAPTAIN_MOCTEZUMA_ITEM_ID, CHARACTER_CAPTAIN_OSMAN_ITEM_ID, CHARACTER_CAPTAIN_CALICOJACK_ITEM_ID, CHARACTER_CAPTAIN_AHPAK_ITEM_ID, CHARACTER_CAPTAIN_DAVYJONES_ITEM_ID});
	}
}
