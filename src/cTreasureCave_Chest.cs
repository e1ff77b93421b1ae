/*
 * Treasure cave chest that plays open and close clips with sounds and shows win or loss effects;
 * Awake hides both effect sets.
 */
using UnityEngine;

public class cTreasureCave_Chest : MonoBehaviour
{
	public Animation m_Animation;
	public GameObject m_WinEffects;
	public GameObject m_LossEffects;

	void Awake()
	{
		m_WinEffects.SetActive(false);
		m_LossEffects.SetActive(false);
	}

	public void ShowEffects(bool win)
	{
		// When both are assigned, exactly one effect set is shown for a given result.
		if (m_WinEffects != null)
		{
			m_WinEffects.SetActive(win);
		}

		if (m_LossEffects != null)
		{
			m_LossEffects.SetActive(!win);
		}
	}

	public void OpenChest(bool playSFX)
	{
		m_Animation.Play("TreasureCave_chest_open");
		// Closing always plays its sound; opening plays it only when asked.
		if(playSFX == true)
		{
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_OPEN, null, true);
		}
	}

	public void CloseChest()
	{
		m_Animation.Play("TreasureCave_chest_close");

		cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_SHUT, null, true);
	}
}
