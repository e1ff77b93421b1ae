using UnityEngine;

/// <summary>
/// An optional coin in a set. cDungeon_SetManager.ShowCoins switches a random few on; the coin
/// tile under it collects it when the hero lands there.
/// </summary>
public class cDungeon_CoinBehaviour : MonoBehaviour
{
	public void SetActive(bool bActive)
	{
		gameObject.SetActive(bActive);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
