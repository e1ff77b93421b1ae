using System;
using UnityEngine;

// Pickup info class for editor ease
/// <summary>
/// Serializable so instances can be edited as fields in the Inspector.
/// </summary>
[Serializable]
public class cSailingPickupInfo
{
    public GameObject m_Prefab;
    public int m_MaxAmount;
    /// <summary>
    /// Relative weight against the other entries' chances, not a percentage; zero never spawns.
    /// </summary>
    public int m_Chance;
}
