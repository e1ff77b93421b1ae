/*
 * Pools pickup objects by type and spawns them into random lanes at times spread across the
 * sailing level. Awake builds one inactive pool per ePickupType, precomputes one spawn time for
 * each pickup the difficulty settings ask for, and sums the chance weights. After StartSpawning,
 * Update releases each due time in order, picks a type by weight and places a free pooled object
 * ahead of the player. Collection is scored through GiveAPrize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cSailing_PickupManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by ePickupType, so its length and order must match the enum, and each entry needs a
    /// prefab carrying cSailing_Pickup.
    /// </summary>
    public cSailingPickupInfo[] m_PickupInfos = new cSailingPickupInfo[(int)ePickupType.COUNT];
    /// <summary>
    /// One pool per type. An inactive object counts as free and an active one as in play.
    /// </summary>
    List<cSailing_Pickup>[] m_AllPickups = new List<cSailing_Pickup>[(int)ePickupType.COUNT];
    private static cSailing_PickupManager m_Instance;
    float m_SpawnZPos;
    bool m_bActive;
    private float[] m_SpawnTimes;
    private int m_SpawnCount;
    private float m_TotalLevelTime;
    private int m_TotalPickupChance;

    public enum ePickupType
    {
        POINTS = 0,
        COINS,
        COUNT
    }

    private void Awake()
    {
        // A second manager destroys its whole GameObject at once and skips pool setup, so the
        // first instance stays.
        if (m_Instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        else
        {
            m_Instance = this;
        }

        for (int i = 0; i < m_AllPickups.Length; i++)
        {
            m_AllPickups[i] = new List<cSailing_Pickup>();
            for (int j = 0; j < m_PickupInfos[i].m_MaxAmount; j++)
            {
                GameObject newPickup = Instantiate(m_PickupInfos[i].m_Prefab);
                cSailing_Pickup newPickupComp = newPickup.GetComponent<cSailing_Pickup>();
                newPickupComp.transform.SetParent(transform);
                // Toggling on and then off runs the copy's first-activation callbacks even if the
                // prefab is saved inactive. It also leaves the copy inactive, so SpawnAPickup sees
                // it as free.
                newPickupComp.gameObject.SetActive(true);
                newPickupComp.gameObject.SetActive(false);
                m_AllPickups[i].Add(newPickupComp);
            }
        }

        int pickupsToSpawn = cMasterManager.GetInstance().m_DifficultyManager.GetSailingPickUpsToSpawn();
        m_TotalLevelTime = cMasterManager.GetInstance().m_DifficultyManager.GetSailingLevelTime();
        // The level is split into equal segments with one spawn in each, kept a tenth of a segment
        // away from either edge. For example, 60 seconds and 6 pickups give segment 10 and padding
        // 1, so pickup i spawns at 10i plus a value between 1 and 9. With 0 pickups the array is
        // empty and nothing spawns.
        float segmentTime = m_TotalLevelTime / pickupsToSpawn;
        float paddedSegment = segmentTime / 10.0f;
        m_SpawnTimes = new float[pickupsToSpawn];
        for (int i = 0; i < pickupsToSpawn; i++)
        {
            m_SpawnTimes[i] = (segmentTime * i) + UnityEngine.Random.Range(paddedSegment, (segmentTime - paddedSegment));
        }

        m_SpawnZPos = cSailing_SeaManager.GetInstance().m_SpawnThingsZPos;

        m_TotalPickupChance = 0;
        for (int i = 0; i < m_PickupInfos.Length; i++)
        {
            m_TotalPickupChance += m_PickupInfos[i].m_Chance;
        }

        m_SpawnCount = 0;
    }

    private void OnDestroy()
    {
        m_Instance = null;
    }

    public static cSailing_PickupManager GetInstance()
    {
        return m_Instance;
    }

    void Update()
    {
        if (m_bActive)
        {
            if (m_SpawnCount < m_SpawnTimes.Length)
            {
                // Elapsed time is the total minus the level timer, so the timer is read as
                // counting down. At most one pickup is released per frame, and overdue times catch
                // up on later frames.
                if (m_TotalLevelTime - cSailing_Manager.GetInstance().m_fLevelTimer >= m_SpawnTimes[m_SpawnCount])
                {
                    m_SpawnCount++;
                    int lane = UnityEngine.Random.Range(0, (int)cSailing_SeaManager.eLane.COUNT);
                    SpawnAPickup((cSailing_SeaManager.eLane)lane, GetRandomPickup());
                }
            }
        }
    }

    /// <summary>
    /// Walks the cumulative chance weights. With POINTS 70 and COINS 30, a roll of 75 is not under
    /// 70 but is under 100, which gives COINS. A zero total makes the roll 0 and falls through to
    /// POINTS.
    /// </summary>
    ePickupType GetRandomPickup()
    {
        int rand = UnityEngine.Random.Range(0, m_TotalPickupChance);
        int totalChance = 0;
        for (int i = 0; i < m_PickupInfos.Length; i++)
        {
            totalChance += m_PickupInfos[i].m_Chance;
            if (rand < totalChance)
            {
                return (ePickupType)i;
            }
        }
        return ePickupType.POINTS;
    }

    public void StartSpawning()
    {
        m_bActive = true;
    }

    public void StopSpawning()
    {
        m_bActive = false;
    }

    void SpawnAPickup(cSailing_SeaManager.eLane lane, ePickupType type)
    {
        cSailing_Pickup pickup = null;
        // Takes the first inactive pooled object. When all are in play the spawn is dropped, and
        // its time stays consumed.
        for (int i = 0; i < m_AllPickups[(int)type].Count; i++)
        {
            if (!m_AllPickups[(int)type][i].gameObject.activeSelf)
            {
                pickup = m_AllPickups[(int)type][i];
                break;
            }
        }
        if (pickup == null)
        {
            return;
        }

        // X is the lane's offset from MIDDLE times the lane spacing, so MIDDLE sits at 0. Z is the
        // player's position plus the spawn distance. Both are local because the pickups are
        // parented to this manager.
        Vector3 myPos = new Vector3(cSailing_PlayerManager.GetInstance().m_fDistanceBetweenLanes * ((int)lane - (int)cSailing_SeaManager.eLane.MIDDLE), 0, cSailing_PlayerManager.GetInstance().GetZPosition() + m_SpawnZPos);
        pickup.transform.localPosition = myPos;
        pickup.gameObject.SetActive(true);
        cSailing_ObstacleManager.GetInstance().SpawnedPickup(lane);
    }

    public void GiveAPrize(ePickupType pickupType, Transform theTransform)
    {
        int prizeAmount = 1;
        switch (pickupType)
        {
            case ePickupType.POINTS:
                {
                    cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, prizeAmount);
                    break;
                }
            case ePickupType.COINS:
                {
                    cMasterManager.GetInstance().m_CoinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.INGAME_COIN_HIT, theTransform, true, null, false);
                    cMasterManager.GetInstance().m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.INGAME_COIN_HIT, prizeAmount);
                    cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, prizeAmount);

                    break;
                }
        }

        // Counted once for every collected pickup, whatever its type.
        cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.SAILING_PICKUPS_COLLECTED, 1);
    }
}
