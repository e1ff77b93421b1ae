/*
 * Builds per-environment object pools at startup and hands pooled dungeon objects out by type.
 * Awake sets the static instance, then picks the Aztec, Island or Deck prefab list from the game
 * manager's current dungeon environment and creates one cObjectPool per prefab, parented under
 * this transform. GetObject and AddObject both find the first pool whose prefab carries a
 * cDungeon_ObjectType with the requested m_Type. Restart forwards to every pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDungeon_ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Prefab order matters: the entry whose index equals the integer value of OBJECT_TYPE_SPADE
    /// gets m_SpadeCopies instead of m_Copies.
    /// </summary>
    public List<GameObject> m_AztecObjects = new List<GameObject>();
    public List<GameObject> m_IslandObjects = new List<GameObject>();
    public List<GameObject> m_DeckObjects = new List<GameObject>();

    public int m_Copies;
    public int m_SpadeCopies;

    private List<cObjectPool> m_ObjectPools = new List<cObjectPool>();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetInstance returns null before Awake and after
    /// destruction.
    /// </summary>
    private static cDungeon_ObjectManager ms_Instance = null;

    public static cDungeon_ObjectManager GetInstance()
    {
        return ms_Instance;
    }

    void Awake()
    {
        ms_Instance = this;

        List<GameObject> ObjectsToPool = null;

        eDungeonEnvironments nPoolType = cMasterManager.GetInstance().m_GameManager.m_DungeonEnvironment;

        switch (nPoolType)
        {
            case eDungeonEnvironments.AZTEC:
                ObjectsToPool = m_AztecObjects;
            break;
            case eDungeonEnvironments.ISLAND:
                ObjectsToPool = m_IslandObjects;
            break;
            case eDungeonEnvironments.DECK:
                ObjectsToPool = m_DeckObjects;
            break;
        }

        for (int iObject = 0; iObject < ObjectsToPool.Count; iObject++)
        {
            // Copy count is chosen by list index, not by the prefab's own cDungeon_ObjectType, so
            // a reordered list gives the spade count to a different prefab.
            int copies = (iObject != (int)eObjectTypes.OBJECT_TYPE_SPADE) ? m_Copies : m_SpadeCopies;
            m_ObjectPools.Add(new cObjectPool(this.transform, ObjectsToPool[iObject], copies));
        }
    }
	void OnDestroy()
	{
		ms_Instance = null;
	}

    public void Restart()
    {
        for (int iObjectPool = 0; iObjectPool < m_ObjectPools.Count; iObjectPool++)
        {
            m_ObjectPools[iObjectPool].Restart();
        }
    }

    public GameObject GetObject(eObjectTypes Type, bool bRemoveFromPool = false)
    {
        for (int iObjectPool = 0; iObjectPool < m_ObjectPools.Count; iObjectPool++)
        {
            // Linear search through the pools on every call; the first matching pool wins if two
            // prefabs share a type.
            cDungeon_ObjectType objectType = m_ObjectPools[iObjectPool].GetPrefab().GetComponent<cDungeon_ObjectType>();
            if (objectType != null && objectType.m_Type == Type)
            {
                GameObject gameObject = m_ObjectPools[iObjectPool].GetFree();

                // With bRemoveFromPool the pool no longer tracks the object, so the caller owns it
                // until it is passed back through AddObject.
                if(bRemoveFromPool)
                {
                    m_ObjectPools[iObjectPool].Remove(gameObject);
                }

                return gameObject;
            }
        }

        // No pool has a prefab of this type.
        return null;
    }


    public void AddObject(GameObject gameObject, eObjectTypes Type)
    {
        for (int iObjectPool = 0; iObjectPool < m_ObjectPools.Count; iObjectPool++)
        {
            cDungeon_ObjectType objectType = m_ObjectPools[iObjectPool].GetPrefab().GetComponent<cDungeon_ObjectType>();
            if (objectType != null && objectType.m_Type == Type)
            {
                // worldPositionStays is false, so the object keeps its local position, rotation
                // and scale under the manager.
                gameObject.transform.SetParent(this.transform, false);

                m_ObjectPools[iObjectPool].Add(gameObject);

                // If no pool matches, the object is neither reparented nor added anywhere.
                break;
            }
        }
    }
}
