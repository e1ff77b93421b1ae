using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// CHARACTER_SELECT_SCREEN controller: a sideways list of set panels whose character slots are
/// scrolled through by swipes, one character centred at a time. Accept equips the centred
/// character, or buys it when locked. Tutorials scroll it, highlight a character and lock
/// scrolling until they finish.
/// </summary>
public class cCharacterSelectScreen : MonoBehaviour, IAwake, IReceiveInput
{
	public List<cSetPanel>	m_SetPanels = new List<cSetPanel>();	// In scroll order.
	public Transform		m_ScrollContent;						// Moved sideways to centre the chosen slot.
	public Transform		m_CentrePoint;							// Where the chosen slot comes to rest.
	public float			m_fScrollSpeed = 10.0f;
	public float			m_fMinSwipeLength = 50.0f;

	private List<cSetPanelObject>	m_Slots = new List<cSetPanelObject>();
	private int						m_nCurrentIndex;
	private Transform				m_ScrollTarget;
	private bool					m_bCanScroll = true;
	private IReceiveInput			m_PreviousReceiver;

	public void OnAwake()
	{
		cMasterManager.GetInstance().m_CharacterManager.m_CharacterScreen = this;

		for (int i = 0; i < m_SetPanels.Count; ++i)
		{
			m_Slots.AddRange(m_SetPanels[i].m_Characters);
		}
	}

	void OnEnable()
	{
		// Swipes come here while the screen shows; the previous receiver gets them back after.
		cInputManager input = cMasterManager.GetInstance().m_InputManager;
		if (input.m_InputReceiver != (IReceiveInput)this)
		{
			m_PreviousReceiver = input.m_InputReceiver;
		}
		input.RegisterInputReceiver(this, true);

		// Opens on the equipped character.
		cCharacterManager.cCharacterItem equipped = cMasterManager.GetInstance().m_CharacterManager.m_EquippedCharacter;
		int index = equipped != null ? GetSlotIndex(equipped.m_SoomlaID) : -1;
		SetCurrentIndex(index >= 0 ? index : 0);
		MoveContent(1.0f);
	}

	void OnDisable()
	{
		cInputManager input = cMasterManager.GetInstance().m_InputManager;
		input.RegisterInputReceiver(this, false);

		if ((m_PreviousReceiver as Object) != null && input.m_InputReceiver == null)
		{
			input.RegisterInputReceiver(m_PreviousReceiver, true);
		}
		m_PreviousReceiver = null;
	}

	void Update()
	{
		MoveContent(Mathf.Min(1.0f, Time.deltaTime * m_fScrollSpeed));
	}

	/// <summary>
	/// Moves the content the given fraction of the way to centring the scroll target.
	/// </summary>
	private void MoveContent(float fFraction)
	{
		if (m_ScrollTarget == null)
		{
			return;
		}

		float dx = m_CentrePoint.position.x - m_ScrollTarget.position.x;
		m_ScrollContent.position = m_ScrollContent.position + new Vector3(dx * fFraction, 0.0f, 0.0f);
	}

	private void SetCurrentIndex(int index)
	{
		if (m_Slots.Count == 0)
		{
			return;
		}

		m_nCurrentIndex = Mathf.Clamp(index, 0, m_Slots.Count - 1);
		m_ScrollTarget = m_Slots[m_nCurrentIndex].transform;
	}

	private int GetSlotIndex(string soomlaID)
	{
		for (int i = 0; i < m_Slots.Count; ++i)
		{
			if (m_Slots[i].m_SoomlaID == soomlaID)
			{
				return i;
			}
		}

		return -1;
	}

	public void ScrollToCharacter(string soomlaID)
	{
		int index = GetSlotIndex(soomlaID);
		if (index >= 0)
		{
			SetCurrentIndex(index);
		}
	}

	/// <summary>
	/// Centres the set's panel (its ship); the next swipe carries on from its first character.
	/// </summary>
	public void ScrollToSet(cCharacterManager.eCharacterSets set)
	{
		for (int i = 0; i < m_SetPanels.Count; ++i)
		{
			if (m_SetPanels[i].m_Set == set)
			{
				if (m_SetPanels[i].m_Characters.Count > 0)
				{
					SetCurrentIndex(m_Slots.IndexOf(m_SetPanels[i].m_Characters[0]));
				}
				m_ScrollTarget = m_SetPanels[i].transform;
				return;
			}
		}
	}

	public void SetCanScroll(bool bCanScroll)
	{
		m_bCanScroll = bCanScroll;
	}

	/// <summary>
	/// A highlighted character holds the list still until the tutorial allows scrolling again.
	/// </summary>
	public void SetHighlightTutorialCharacter(string soomlaID, bool bHighlight)
	{
		int index = GetSlotIndex(soomlaID);
		if (index >= 0)
		{
			m_Slots[index].SetHighlighted(bHighlight);
		}

		if (bHighlight)
		{
			m_bCanScroll = false;
		}
	}

	public void Refresh(bool bCelebrate)
	{
		for (int i = 0; i < m_SetPanels.Count; ++i)
		{
			m_SetPanels[i].Refresh(bCelebrate);
		}
	}

	/// <summary>
	/// An unlocked character is equipped and the screen returns to the title; a locked one is
	/// bought with its price.
	/// </summary>
	public void Accept()
	{
		if (m_Slots.Count == 0)
		{
			return;
		}

		cCharacterManager characterManager = cMasterManager.GetInstance().m_CharacterManager;
		cCharacterManager.cCharacterItem item = characterManager.GetCharacterWithSoomlaID(m_Slots[m_nCurrentIndex].m_SoomlaID);

		if (item.m_Unlocked)
		{
			Equip(item);
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.CHARACTER_SELECT_SCREEN);
			cMasterManager.GetInstance().m_GameManager.StartStateAfterAds("CharacterSelectLeave", cGameManager.eState.TITLE_SCREEN);
		}
		else
		{
			Buy(item);
		}
	}

	private void Equip(cCharacterManager.cCharacterItem item)
	{
		cCharacterManager characterManager = cMasterManager.GetInstance().m_CharacterManager;
		characterManager.m_EquippedCharacter = item;

		// The set's ship sails only once the whole set is collected.
		cSaveDataComponent_Player.cPlayerSaveData saveData = cSaveDataComponent_Player.GetInstance().GetSaveData();
		saveData.SetEquippedCharacter(item.m_SoomlaID);
		saveData.SetEquippedSet(characterManager.IsCharacterSetComplete(item.m_Set) ? item.m_Set : cCharacterManager.eCharacterSets.DEFAULT);
	}

	private void Buy(cCharacterManager.cCharacterItem item)
	{
		PurchasableVirtualItem storeItem = StoreInfo.GetItemByItemId(item.m_SoomlaID) as PurchasableVirtualItem;
		PurchaseWithVirtualItem withCurrency = storeItem.PurchaseType as PurchaseWithVirtualItem;

		// Characters priced in themselves are prizes only.
		if (withCurrency != null && withCurrency.TargetItemId == item.m_SoomlaID)
		{
			return;
		}

		// The store takes the price or opens the coin shop; real-money characters go to its billing.
		cMasterManager.GetInstance().m_StoreManager.BuyItem(item.m_SoomlaID, "CharacterSelect");
		if (!item.m_Unlocked)
		{
			return;
		}

		cMasterManager.GetInstance().m_CharacterManager.OnCharacterOwned(item);
		Refresh(true);
		cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.CHARACTER_WON_SCREEN);
	}

	//***************************************************************************************
	// IReceiveInput
	//***************************************************************************************
	public float GetMinimumSwipeLength()
	{
		return m_fMinSwipeLength;
	}

	public void ProcessTapDown(Vector2 position)
	{
	}

	public void ProcessTapUp(Vector2 start, Vector2 end)
	{
	}

	/// <summary>
	/// A sideways swipe moves one character: finger to the left shows the next one.
	/// </summary>
	public void ProcessSwipe(Vector2 start, Vector2 end)
	{
		if (!m_bCanScroll)
		{
			return;
		}

		Vector2 swipe = end - start;
		if (Mathf.Abs(swipe.x) < Mathf.Abs(swipe.y))
		{
			return;
		}

		SetCurrentIndex(m_nCurrentIndex + (swipe.x < 0.0f ? 1 : -1));
	}
}
