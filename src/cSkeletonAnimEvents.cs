/*
 * Animation event handlers for the treasure cave skeleton. Both do nothing when no cave manager
 * instance exists, and CloseChest targets the chest at index 1.
 */
using UnityEngine;

public class cSkeletonAnimEvents : MonoBehaviour
{
	public void CloseChest()
	{
		if (cTreasureCaveManager.GetInstance() != null)
		{
			cTreasureCaveManager.GetInstance().m_Chests[1].CloseChest();
		}
	}

	public void Throw()
	{
		if (cTreasureCaveManager.GetInstance() != null)
		{
			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_SKELETON_THROW, null, true);
		}
	}
}
