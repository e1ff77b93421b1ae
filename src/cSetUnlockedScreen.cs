using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// SET_COMPLETE_SCREEN content: shows the panel of the set just completed, or, when none was set
/// (DEFAULT), the set of the character last awarded, with its progress.
/// </summary>
public class cSetUnlockedScreen : MonoBehaviour
{
	private static cCharacterManager.eCharacterSets ms_UnlockedSet = cCharacterManager.eCharacterSets.DEFAULT;

	public List<cSetPanel>	m_SetPanels = new List<cSetPanel>();
	public TextMeshProUGUI	m_SetNameText;

	public static void SetUnlockedSet(cCharacterManager.eCharacterSets set)
	{
		ms_UnlockedSet = set;
	}

	void OnEnable()
	{
		cCharacterManager characterManager = cMasterManager.GetInstance().m_CharacterManager;

		cCharacterManager.eCharacterSets set = ms_UnlockedSet;
		if (set == cCharacterManager.eCharacterSets.DEFAULT && characterManager.GetLastAwardedCharacter() != null)
		{
			set = characterManager.GetLastAwardedCharacter().m_Set;
		}

		for (int i = 0; i < m_SetPanels.Count; ++i)
		{
			bool bShow = m_SetPanels[i].m_Set == set;
			m_SetPanels[i].gameObject.SetActive(bShow);

			if (bShow)
			{
				// Models unlocked since the panel last showed celebrate.
				m_SetPanels[i].Refresh(true);
			}
		}

		if (m_SetNameText != null)
		{
			m_SetNameText.SetText(characterManager.GetSetName(set));
		}
	}
}
