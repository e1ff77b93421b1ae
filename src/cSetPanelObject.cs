using UnityEngine;

/// <summary>
/// One character slot on a set panel: the character's model, locked in shadow or unlocked, and
/// an optional tutorial highlight. The model is spawned from the character's prefab unless the
/// slot already holds one.
/// </summary>
public class cSetPanelObject : MonoBehaviour
{
	public string		m_SoomlaID;
	public GameObject	m_Highlight;

	private cCharacterSelectObject	m_CharacterObject;

	public void SetLocked(bool bLocked, bool bCelebrate)
	{
		if (m_CharacterObject == null)
		{
			SetupCharacter();
		}

		m_CharacterObject.SetLocked(bLocked, bCelebrate);
	}

	public void SetHighlighted(bool bHighlighted)
	{
		if (m_Highlight != null)
		{
			m_Highlight.SetActive(bHighlighted);
		}
	}

	private void SetupCharacter()
	{
		m_CharacterObject = GetComponentInChildren<cCharacterSelectObject>(true);
		if (m_CharacterObject != null)
		{
			return;
		}

		cCharacterManager.cCharacterItem item = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID(m_SoomlaID);

		GameObject character = Instantiate(item.m_CharacterPrefab, transform);
		character.transform.localPosition = Vector3.zero;
		character.transform.localScale = Vector3.one;
		character.transform.localEulerAngles = Vector3.zero;
		cObjectPool.SetObjectsLayer(character, "UI");

		m_CharacterObject = character.GetComponentInChildren<cCharacterSelectObject>(true);
	}
}
