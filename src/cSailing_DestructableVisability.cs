/*
 * Swaps between the playable ship and its destructible version, keeping one of the two active.
 */
using UnityEngine;

public class cSailing_DestructableVisability : MonoBehaviour
{
	public GameObject m_PlayableShip;
	public GameObject m_DestructableShip;
	
	public void ShowDestructables()
	{
		m_DestructableShip.SetActive(true);
		m_PlayableShip.SetActive(false);
	}

	public void HideDestructables()
	{
		m_DestructableShip.SetActive(false);
		m_PlayableShip.SetActive(true);
	}
}
