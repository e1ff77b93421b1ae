/*
 * Keeps a static instance that pools particle effects and spawns them by type. Awake builds one
 * cObjectPool per configured cDungeonEffect under this object. SpawnEffect maps a name to
 * eEffectTypes and drops positions the dungeon camera reports off-screen. It then takes a free
 * copy from the first matching pool that has one, places it and links the optional animation
 * event.
 */
using UnityEngine;
using System.Collections.Generic;

public class cEffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetInstance returns null before Awake or after
    /// destruction.
    /// </summary>
    private static cEffectManager ms_Instance;

    [SerializeField]
    public List<cDungeonEffect> m_Effects = new List<cDungeonEffect>();

    private List<cObjectPool> m_EffectPools = new List<cObjectPool>();

    public static cEffectManager GetInstance() { return ms_Instance; }

    void Awake()
    {
        ms_Instance = this;
        // generate pools for all effects

        for (int i = 0; i < m_Effects.Count; ++i)
        {
			m_Effects[i].Awake();
			// Pool i is built from m_Effects[i], and SpawnEffect depends on this index match to
			// read the settings for the pool it draws from.
			m_EffectPools.Add(new cObjectPool(this.transform, m_Effects[i].m_Effect, m_Effects[i].m_Copies));
        }
    }

    void OnDestroy()
    {
        ms_Instance = null;
    }
    //----------------------------------------------------------
    // type = eEffectType
    //----------------------------------------------------------
    public cEffectType SpawnEffect(string type, Vector3 position, Vector3 rotation,
		cEffectAnimationEvent animationEvent = null)
    {
        eEffectTypes effectType = cEffectType.GetType(type);

        // A name that matches no effect comes back as EFFECT_TYPE_NONE and fails this check, so
        // the call returns null.
        if (cEffectType.IsValidType(effectType))
        {
            return SpawnEffect(effectType, position, rotation, animationEvent);
        }

        return null;
    }

	public cEffectType SpawnEffect(eEffectTypes type, Vector3 position, Vector3 rotation,
		cEffectAnimationEvent animationEvent = null)
    {
		if (cDungeon_Camera.GetInstance() != null &&
			cDungeon_Camera.GetInstance().IsOffScreen(position))
			return null;

        // for each effect in
        for (int i = 0; i < m_EffectPools.Count; ++i)
        {
            cEffectType effect = m_EffectPools[i].GetPrefab().GetComponent<cEffectType>();

            if (effect != null && effect.m_Type == type)
            {
                // A null here means this pool has no free copy, and the loop goes on to later
                // pools of the same type.
                GameObject instance = m_EffectPools[i].GetFree();

                if (instance != null)
                {
                    cEffectType effectInstance = instance.GetComponent<cEffectType>();

                    if (effectInstance != null)
                    {
                        if (m_Effects[i].m_RetainHeight)
                        {
                            // Replaces only the y of the requested position with the effect's
                            // stored height.
                            position.y = m_Effects[i].GetOriginalHeight();
                        }

                        instance.SetActive(true);

                        instance.transform.position = position;
                        instance.transform.localEulerAngles = rotation;

						effectInstance.SetAnimationEvent(animationEvent);

                        return effectInstance;
                    }
                }
            }
        }

        return null;
    }
}
