/*
 * Game-wide constants: currency ids with a lookup from their store string names, preference key
 * names, the UI layer index, and a helper that moves a whole transform hierarchy onto one layer.
 */
using UnityEngine;
using System.Collections.Generic;

// game wide constants
public static class cGlobalData
{
	public enum eSoomlaID
	{
		// "currency_maps"
		NOT_SET = 0,
		MAPS_CURRENCY_ITEM_ID = 1,
		
		// "currency_coins"
		COINS_CURRENCY_ITEM_ID = 2,
		
		SPADES_CURRENCY_ITEM_ID = 3,
	}
	
	/// <summary>
	/// Maps store item strings to currency ids; indexing with a string not listed here throws, so
	/// TryGetValue is the lookup that tolerates unknown ids.
	/// </summary>
	public static Dictionary<string, eSoomlaID> StringToSoomlaID = new Dictionary<string, eSoomlaID>()
		{
			{ "INVALID_ID", eSoomlaID.NOT_SET },
			{ "currency_maps", eSoomlaID.MAPS_CURRENCY_ITEM_ID },
			{ "currency_coins", eSoomlaID.COINS_CURRENCY_ITEM_ID },
			{ "currency_spades", eSoomlaID.SPADES_CURRENCY_ITEM_ID },
		}
	;

	// quality levels optimizations
	public const string PREF_KEY_QUALITY_LEVEL = "prefs_key_quality_level";

	/// <summary>
	/// Depth first: sets this object's layer, then recurses into each direct child, so every
	/// descendant ends up on newLayer.
	/// </summary>
	public static void SetLayerRecursively(Transform objectTransform, int newLayer)
	{
		objectTransform.gameObject.layer = newLayer;
		
		Transform newTransform = null;
		
		for(int childTransformIndex = 0, childTransformCount = objectTransform.childCount;
			childTransformIndex < childTransformCount; childTransformIndex++)
		{		
			newTransform = objectTransform.GetChild(childTransformIndex);
			
			if( newTransform != null)
			{
				SetLayerRecursively(newTransform, newLayer);
			}
		}
	}

	// Layer ints
	public static int Layer_UI = LayerMask.NameToLayer("UI");
	public const string PREFS_KEY_RUNS_PER_SESSION = "prefs_key_runs_per_session";
	public const string PREFS_BOARD_STORE_SCROLL = "prefs_board_store_scroll";
}
