/*
 * A spawned particle effect that removes itself once none of its child particle systems is alive.
 * KillEffect puts the object back under the manager and disables it. It then tells the spawning
 * animation event to drop it from that event's list. Static helpers check effect types and turn
 * names into eEffectTypes values.
 */
using UnityEngine;

public class cEffectType : MonoBehaviour
{

    public eEffectTypes m_Type;
    private ParticleSystem[] m_ParticleSystems;
	private cEffectAnimationEvent m_AnimationEvent;

    void Awake()
    {
        m_ParticleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void LateUpdate()
    {
        // see if any particle system is still valid
        // if none are, then this effect is done

		bool bStillAlive = false;

        for (int i = 0; i < m_ParticleSystems.Length; ++i)
        {
			// With no child particle systems the loop never sets bStillAlive, so the effect is
			// killed on its first LateUpdate.
			if (m_ParticleSystems[i].IsAlive())
			{
				bStillAlive = true;
				break;
			}
        }

		if (!bStillAlive)
		{
			KillEffect();
		}
    }

	public void SetAnimationEvent(cEffectAnimationEvent animationEvent)
	{
		m_AnimationEvent = animationEvent;
	}

    public void KillEffect()
    {
        gameObject.transform.SetParent(cEffectManager.GetInstance().transform, false);
        gameObject.SetActive(false);

		if (m_AnimationEvent != null)
		{
			m_AnimationEvent.OnEffectDeath(this);
		}
    }

    public static bool IsValidType(eEffectTypes type)
    {
        if (type > eEffectTypes.EFFECT_TYPE_NONE &&
            type < eEffectTypes.EFFECT_TYPE_INVALID)
        {
            return true;
        }

        return false;
    }

    public static eEffectTypes GetType(string type)
    {
        // Compares the exact, case-sensitive enum name for each value strictly between NONE and
        // INVALID, so a name with no match yields NONE.
        for (int i = (int)eEffectTypes.EFFECT_TYPE_NONE + 1; i < (int)eEffectTypes.EFFECT_TYPE_INVALID; ++i)
        {
            if (((eEffectTypes)i).ToString().Equals(type))
            {
                return (eEffectTypes)i;
            }
        }

        return eEffectTypes.EFFECT_TYPE_NONE;
    }
}
