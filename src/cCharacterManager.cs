using System.Collections.Generic;
using UnityEngine;
using TMPro;
using ElneRex.Store;

/// <summary>
/// The character collection over the store's equippable goods: which characters exist and in which
/// set, which are unlocked (owned in the store) and which one is equipped, plus the skeletons and
/// prizes of the treasure cave and the per-set UI details.
/// </summary>
public class cCharacterManager : MonoBehaviour
{
	/// <summary>
	/// The values below NUM_SETS index per-set arrays (ship prefabs); DEFAULT is no set (the ship of
	/// a player without a complete set).
	/// </summary>
	public enum eCharacterSets
	{
		DEFAULT,
		STANDARD,
		AZTECS,
		ARABIANS,
		CATS,
		ORIENTALS,
		ZOMBIES,
		NUM_SETS,
	}

	[System.Serializable]
	public class cCharacterItem
	{
		public string				m_SoomlaID;
		public eCharacterSets		m_Set;
		public I2.Loc.LocalizedString m_Name;
		public GameObject			m_CharacterPrefab;

		/// <summary>
		/// Owned in the store; read from the balance each time, so it follows every purchase or grant.
		/// </summary>
		public bool m_Unlocked
		{
			get { return cFatStoreManager.GetInstance().GetItemBalance(m_SoomlaID) > 0; }
		}
	}

	[System.Serializable]
	public class cSkeletonItem
	{
		public GameObject			m_Prefab;
	}

	[System.Serializable]
	public class cSetDetails
	{
		public eCharacterSets		m_Set;
		public I2.Loc.LocalizedString m_Name;
		public Material				m_FontMaterial;
		public TMP_ColorGradient	m_TextGradient;
	}

	private const string			CAPTAIN_ID_PREFIX = "bp_captain_";

	public List<cCharacterItem>		m_Characters	= new List<cCharacterItem>();
	public List<cSkeletonItem>		m_Skeletons		= new List<cSkeletonItem>();
	public List<cSetDetails>		m_SetDetails	= new List<cSetDetails>();

	/// <summary>
	/// Given and equipped when no owned character is saved as equipped (a new player).
	/// </summary>
	public string					m_DefaultCharacterSoomlaID = FatStore.CHARACTER_DRAKE_ITEM_ID;

	/// <summary>
	/// Colour of the shadow copies used for locked characters.
	/// </summary>
	public Color					m_LockedColour = Color.black;

	[HideInInspector] public cCharacterItem			m_EquippedCharacter;
	[HideInInspector] public cCharacterSelectScreen	m_CharacterScreen;

	private cCharacterItem			m_LastAwardedCharacter;
	private Dictionary<Material, Material> m_LockedMaterials = new Dictionary<Material, Material>();

	private void Awake()
	{
		cMasterManager.GetInstance().m_CharacterManager = this;
	}

	/// <summary>
	/// Restores the saved equipped character; a new player gets the default one.
	/// </summary>
	private void Start()
	{
		cSaveDataComponent_Player.cPlayerSaveData saveData = cSaveDataComponent_Player.GetInstance().GetSaveData();
		m_EquippedCharacter = GetCharacterWithSoomlaID(saveData.GetEquippedCharacter());

		if (m_EquippedCharacter == null || !m_EquippedCharacter.m_Unlocked)
		{
			m_EquippedCharacter = GetCharacterWithSoomlaID(m_DefaultCharacterSoomlaID);
			if (!m_EquippedCharacter.m_Unlocked)
			{
				cFatStoreManager.GetInstance().GiveItemForFree(m_DefaultCharacterSoomlaID, 1, "Default Character", true);
			}
			saveData.SetEquippedCharacter(m_DefaultCharacterSoomlaID);
		}
	}

	public cCharacterItem GetCharacterWithSoomlaID(string soomlaID)
	{
		for (int i = 0; i < m_Characters.Count; i++)
		{
			if (m_Characters[i].m_SoomlaID == soomlaID)
			{
				return m_Characters[i];
			}
		}
		return null;
	}

	public string GetCharacterName(string soomlaID)
	{
		return GetCharacterWithSoomlaID(soomlaID).m_Name;
	}

	public string GetSetName(eCharacterSets set)
	{
		return GetSetDetails(set).m_Name;
	}

	public cSetDetails GetSetDetails(eCharacterSets set)
	{
		for (int i = 0; i < m_SetDetails.Count; i++)
		{
			if (m_SetDetails[i].m_Set == set)
			{
				return m_SetDetails[i];
			}
		}
		return null;
	}

	public cCharacterItem GetLastAwardedCharacter()
	{
		return m_LastAwardedCharacter;
	}

	/// <summary>
	/// True when the set has characters and every one of them is unlocked.
	/// </summary>
	public bool IsCharacterSetComplete(eCharacterSets set)
	{
		bool bAny = false;
		for (int i = 0; i < m_Characters.Count; i++)
		{
			if (m_Characters[i].m_Set == set)
			{
				if (!m_Characters[i].m_Unlocked)
				{
					return false;
				}
				bAny = true;
			}
		}
		return bAny;
	}

	public bool HasCompletedSet(eCharacterSets set)
	{
		return IsCharacterSetComplete(set);
	}

	public void GiveCharacterForFree(cCharacterItem item, string reason)
	{
		cFatStoreManager.GetInstance().GiveItemForFree(item.m_SoomlaID, 1, reason);
		OnCharacterOwned(item);
	}

	/// <summary>
	/// A character given or bought becomes the last awarded one, and may complete its set.
	/// </summary>
	public void OnCharacterOwned(cCharacterItem item)
	{
		m_LastAwardedCharacter = item;

		OnCharacterUnlocked(item.m_Set);
	}

	/// <summary>
	/// Unlocks every locked character of the set (the set pack was bought); bCelebrate refreshes the
	/// character screen with its unlock celebration.
	/// </summary>
	public void GiveCharactersInSet(eCharacterSets set, bool bCelebrate)
	{
		for (int i = 0; i < m_Characters.Count; i++)
		{
			if (m_Characters[i].m_Set == set && !m_Characters[i].m_Unlocked)
			{
				cFatStoreManager.GetInstance().GiveItemForFree(m_Characters[i].m_SoomlaID, 1, "Set Purchase", true);
				m_LastAwardedCharacter = m_Characters[i];
			}
		}

		OnCharacterUnlocked(set);

		if (m_CharacterScreen != null)
		{
			m_CharacterScreen.Refresh(bCelebrate);
		}
	}

	private void OnCharacterUnlocked(eCharacterSets set)
	{
		if (IsCharacterSetComplete(set))
		{
			cSetUnlockedScreen.SetUnlockedSet(set);
			cAnalyticsManager.GetInstance().LogSetCollection(set);
		}
	}

	/// <summary>
	/// The first locked captain (bp_captain_*, priced in coins) the coin balance covers, else null.
	/// </summary>
	public cCharacterItem CalculateIfCanAffordACaptain()
	{
		int coins = cFatStoreManager.GetInstance().GetItemBalance(FatStore.COINS_CURRENCY_ITEM_ID);
		for (int i = 0; i < m_Characters.Count; i++)
		{
			cCharacterItem item = m_Characters[i];
			if (IsCaptain(item) && !item.m_Unlocked && cFatStoreManager.GetInstance().GetItemCostAsDouble(item.m_SoomlaID) <= coins)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// A shadow copy of the material, made once per material.
	/// </summary>
	public Material GetLockedMaterial(Material unlocked)
	{
		if (unlocked == null)
		{
			return null;
		}

		Material locked;
		if (!m_LockedMaterials.TryGetValue(unlocked, out locked))
		{
			locked = new Material(unlocked);
			locked.color = m_LockedColour;
			m_LockedMaterials.Add(unlocked, locked);
		}
		return locked;
	}

	public cSkeletonItem GetRandomSkeletonItem()
	{
		return m_Skeletons[Random.Range(0, m_Skeletons.Count)];
	}

	/// <summary>
	/// A random cave prize: any character but the captains (bought with coins), the zombies (dug up)
	/// and the default character. With bAllowGoldMedallion the pick is among the locked prizes only,
	/// while any is left.
	/// </summary>
	public cCharacterItem GetRandomTreasureCaveCharacter(bool bAllowGoldMedallion)
	{
		List<cCharacterItem> prizes = new List<cCharacterItem>();
		List<cCharacterItem> lockedPrizes = new List<cCharacterItem>();
		for (int i = 0; i < m_Characters.Count; i++)
		{
			cCharacterItem item = m_Characters[i];
			if (!IsCaptain(item) && item.m_Set != eCharacterSets.ZOMBIES && item.m_SoomlaID != m_DefaultCharacterSoomlaID)
			{
				prizes.Add(item);
				if (!item.m_Unlocked)
				{
					lockedPrizes.Add(item);
				}
			}
		}

		if (bAllowGoldMedallion && lockedPrizes.Count > 0)
		{
			prizes = lockedPrizes;
		}
		return prizes[Random.Range(0, prizes.Count)];
	}

	private bool IsCaptain(cCharacterItem item)
	{
		return item.m_SoomlaID.StartsWith(CAPTAIN_ID_PREFIX);
	}
}
