/*
 * Shows one character set's unlock state in a panel. On awake it replaces a placeholder ship with
 * the set's ship prefab. Each time it is enabled, it marks each listed character locked or
 * unlocked, keeps the ship locked and the buy button shown until every found character is
 * unlocked, and fills the bonus text with the set's free-gift reduction. IsComplete applies the
 * same test without touching the UI, and Complete grants the whole set.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using I2.Loc;

public class cSetPanel : MonoBehaviour, IAwake
{
	public cCharacterManager.eCharacterSets m_Set;
	public GameObject m_Ship = null;
	public cCharacterSelectObject m_ShipLocked = null;
	public GameObject m_BuyButton = null;
	public TextMeshProUGUI m_BonusText = null;

	public List<cSetPanelObject> m_Characters = new List<cSetPanelObject>();

	public void OnAwake()
	{
		SetupShip();
	}

	private void OnEnable()
	{
		Refresh(false);
	}

	public void Refresh(bool bCelebrate)
	{
		// bAll stays true when the list is empty or no character is found, so such a set counts as
		// complete and hides the buy button.
		bool bAll = true;
		for (int i = 0; i < m_Characters.Count; i++)
		{
			cCharacterManager.cCharacterItem item = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID(m_Characters[i].m_SoomlaID);
			if (item != null)
			{
				m_Characters[i].SetLocked(!item.m_Unlocked, bCelebrate);

				if (!item.m_Unlocked)
				{
					bAll = false;
				}
			}
		}
			
		if (m_ShipLocked != null)
		{
			m_ShipLocked.SetLocked(!bAll, true);
		}

		if (m_BuyButton != null)
		{
			m_BuyButton.SetActive(!bAll);
		}

		if (m_BonusText != null)
		{
			int iReduction = cMasterManager.GetInstance().m_FreeGiftManager.GetFreeGiftReduction(m_Set);
			string strBonus = ScriptLocalization.UI_Currency._10__BOOTY;
			// The "[Amount]" placeholder in the localized text is replaced with the reduction, so
			// a reduction of 10 puts "10" into the shown text.
			string strCount = strBonus.Replace("[Amount]", iReduction.ToString());
			m_BonusText.SetText(strCount);
		}
	}

	public bool IsComplete()
	{
		for (int i = 0; i < m_Characters.Count; i++)
		{
			// A character not found is skipped, as in Refresh.
			cCharacterManager.cCharacterItem item = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID(m_Characters[i].m_SoomlaID);
			if (item != null && !item.m_Unlocked)
			{
				return false;
			}
		}
		return true;
	}

	public void Complete()
	{
		cMasterManager.GetInstance().m_CharacterManager.GiveCharactersInSet(m_Set, true);
	}

	private void SetupShip()
	{
		if (m_Ship != null)
		{
			Transform parent = m_Ship.transform.parent;
			// DestroyImmediate removes the placeholder at once, so the component searches below
			// can't find the old ship's components.
			DestroyImmediate(m_Ship);
			m_Ship = Instantiate(cMasterManager.GetInstance().m_ShipManager.GetShipPrefab(m_Set), parent);
			m_Ship.transform.localPosition = Vector3.zero;
			m_Ship.transform.localScale = Vector3.one;
			m_Ship.transform.localEulerAngles = Vector3.zero;
			cObjectPool.SetObjectsLayer(m_Ship, "UI");

			cSailingShip ship = GetComponentInChildren<cSailingShip>();
			if (ship != null)
			{
				ship.HideDestructables();
			}

			// The lock object now comes from the new ship, and Refresh later unlocks it once the
			// whole set is unlocked.
			m_ShipLocked = m_Ship.GetComponentInChildren<cCharacterSelectObject>();
			m_ShipLocked.SetLocked(true, false);
		}
	}
}
