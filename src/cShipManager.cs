/*
 * Registers itself with the master manager on Awake and maps character sets to ship prefabs by the
 * enum's integer value, so m_ShipPrefabs must be ordered like eCharacterSets. The free-gift ship
 * is the equipped set's ship.
 */
using UnityEngine;
using ElneRex;





public class cShipManager : MonoBehaviour
{
    public GameObject[] m_ShipPrefabs;

    private void Awake()
    {
        cMasterManager.GetInstance().m_ShipManager = this;
    }

    public GameObject GetShipPrefab()
    {
        return this.m_ShipPrefabs[(int)cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedSet()];
    }

    public cCharacterManager.eCharacterSets GetEquippedSet()
    {
        return cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedSet();
    }
    
    public GameObject GetShipPrefab(cCharacterManager.eCharacterSets characterSet)
    {
        return this.m_ShipPrefabs[(int)characterSet];
    }

    public GameObject GetFreeGiftShipPrefab()
    {
        return GetShipPrefab();
    }
}
