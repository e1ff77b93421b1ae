using UnityEngine;

/// <summary>
/// Serializable so instances can be edited as fields in the Inspector.
/// </summary>
[System.Serializable]
public class cSailingPickupInfo
{
	public GameObject m_Prefab;
	public int m_MaxAmount;
	public int m_Chance;
}
