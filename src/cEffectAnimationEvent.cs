using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets animation events start and stop pooled effects at a named child, keeping at most one live
/// effect of each type.
/// </summary>
public class cEffectAnimationEvent : MonoBehaviour {

    [SerializeField]
    public string m_AttachmentName = null;
    private Transform m_SpawnPoint;
    private cAudioSourceEvent m_AudioSourceEvent;
    private List<cEffectType> m_Effects = new List<cEffectType>();

    void Awake()
    {
        // m_AttachmentName must not be null here. When it is empty or not found, effects spawn at
        // this object's own position.
        if (m_AttachmentName.Length > 0)
        {
            m_SpawnPoint = cObjectPool.FindTransformChild(transform, m_AttachmentName);
        }
        m_AudioSourceEvent = GetComponent<cAudioSourceEvent>();
    }

	void OnEnable()
	{
		// Forgets effects from a previous activation, which may still be alive and would otherwise
		// block new spawns of the same type.
		m_Effects.Clear();
	}

    public void PlayEffect(string effect)
    {
        Transform spawnPoint = m_SpawnPoint;

        if (spawnPoint == null)
        {
            spawnPoint = transform;
        }

		// An effect of this type that is still alive is not spawned again, but the sound below
		// still plays.
		cEffectType effectType = FindEffect(effect);

		// if we don't already have a copy of this effect
		if (effectType == null)
		{
			// spawn the effect
			// pass in ourself as the animation event
			cEffectType effectInstance = cEffectManager.GetInstance().SpawnEffect(effect, spawnPoint.position, Vector3.zero, this);

			// if we successfully created
			if (effectInstance != null)
			{
				// Only successful spawns are tracked. A null result from an off-screen spot or an
				// empty pool leaves nothing to kill later.
				m_Effects.Add(effectInstance);
			}
		}

        if (m_AudioSourceEvent != null)
        {
            m_AudioSourceEvent.Play();
        }
    }

    public void KillEffect(string effect)
    {
		// find effect
		cEffectType effectType = FindEffect(effect);

		// if we found effect
		if (effectType != null)
		{
			// kill effect
			effectType.KillEffect();
		}
    }

	// only called when effect spawned in this animation dies
	public void OnEffectDeath(cEffectType effect)
	{
		// remove effect from our list
		m_Effects.Remove(effect);
	}

	/// <summary>
	/// Returns the first tracked effect of the given type, or null. An unknown name maps to NONE,
	/// which no spawned effect has.
	/// </summary>
	private cEffectType FindEffect(string effect)
	{
		// convert enum
		eEffectTypes type = cEffectType.GetType(effect);
		cEffectType effectType = null;

		// for all the effects
		for (int i = 0; i < m_Effects.Count; ++i)
		{
			// if the type matches
			if (m_Effects[i].m_Type == type)
			{
				// set effect type
				effectType = m_Effects[i];
				break;
			}
		}

		// return
		return effectType;
	}
}
