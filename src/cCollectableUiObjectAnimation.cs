/*
 * Plays bursts of pooled UI particles that travel from a start transform to an end transform.
 * Awake builds a fixed pool of copies of the template under the holder. PlayAnimation hands
 * particles out in ring order, so a new burst reuses the oldest ones. Targets can be swapped with
 * SetTargetTransforms and restored to the inspector ones. OnEnable or ResetAll stops every
 * particle and rewinds the ring.
 */
using UnityEngine;

public class cCollectableUiObjectAnimation : MonoBehaviour
{
	//--------------------------------------------------
	// References
	//--------------------------------------------------
	[Header("References")]
	public Transform m_ParticleHolder;
	public Transform m_OriginalStartTransform;
	public Transform m_OriginalEndTransform;
	Transform m_StartTransform;
	Transform m_EndTransform;
	int m_ParticleIndex;

	cCollectableUiObjectParticle[] m_ParticlePool;

	//--------------------------------------------------
	// Prefabs
	//--------------------------------------------------
	[Space]
	public cCollectableUiObjectParticle m_ParticleExample;

	//--------------------------------------------------
	// Settings
	//--------------------------------------------------
	[Header("Particles")]
	public int m_nParticleCount = 15;
	public int m_nParticlesPerBurst = 5;
	public float m_fPerParticleDelay = 0.1f;

	void Awake()
	{
		// Targets start at the inspector transforms; SetTargetTransforms may replace them later.
		m_StartTransform = m_OriginalStartTransform;
		m_EndTransform = m_OriginalEndTransform;

		InitializeParticles();
	}

	void OnEnable()
	{
		// Relies on Awake having built the pool, which Unity runs before the first OnEnable.
		for (int i = 0; i < m_nParticleCount; ++i)
			m_ParticlePool[i].Stop();

		m_ParticleIndex = 0;
	}

	public void PlayAnimation(int nOverrideAmount = -1)
	{
		// A zero or negative override falls back to the burst size; e.g. the default of 5 with a
		// 0.1 delay starts particles at 0, 0.1, 0.2, 0.3 and 0.4 s.
		int nParticlesToPlay = nOverrideAmount <= 0 ? m_nParticlesPerBurst : nOverrideAmount;
		for (int i = 0; i < nParticlesToPlay; ++i)
		{
			m_ParticlePool[m_ParticleIndex].SetStartAndEndTransforms(m_StartTransform, m_EndTransform);
			m_ParticlePool[m_ParticleIndex].Play(i * m_fPerParticleDelay, i);
			// Wraps at pool size, so index 14 of 15 goes back to 0.
			m_ParticleIndex = (int)Mathf.Repeat(m_ParticleIndex + 1, m_nParticleCount);        //Next Particle
		}
	}

	void InitializeParticles()
	{
		m_ParticleIndex = 0;

		m_ParticlePool = new cCollectableUiObjectParticle[m_nParticleCount];
		for (int i = 0; i < m_nParticleCount; ++i)
		{
			cCollectableUiObjectParticle newParticle = Object.Instantiate(m_ParticleExample);
			newParticle.transform.SetParent(m_ParticleHolder);
			// Copies the template's local pose, since reparenting after Instantiate can change it.
			newParticle.transform.localPosition = m_ParticleExample.transform.localPosition;
			newParticle.transform.localEulerAngles = m_ParticleExample.transform.localEulerAngles;
			newParticle.transform.localScale = m_ParticleExample.transform.localScale;

			m_ParticlePool[i] = newParticle;
		}
	}

	public void ResetAll()
	{
		for (int i = 0; i < m_nParticleCount; ++i)
			m_ParticlePool[i].Stop();

		m_ParticleIndex = 0;
	}

	public int GetActiveParticleCount()
	{
		int count = 0;
		for(int i = 0; i < m_nParticleCount; i++)
		{
			if(m_ParticlePool[i].gameObject.activeInHierarchy)
			{
				count += 1;
			}
		}

		return count;
	}

	public void RestoreOriginalTargetTransforms()
	{
		m_StartTransform = m_OriginalStartTransform;
		m_EndTransform = m_OriginalEndTransform;
	}

	public void SetTargetTransforms(Transform start, Transform end)
	{
		// A null target falls back to the inspector transform rather than clearing it.
		if (start != null)
		{
			m_StartTransform = start;
		}
		else
		{
			m_StartTransform = m_OriginalStartTransform;
		}

		if (end != null)
		{
			m_EndTransform = end;
		}
		else
		{
			m_EndTransform = m_OriginalEndTransform;
		}
	}
}
