using UnityEngine;

/// <summary>
/// One pooled collect icon: after its start delay it bursts out from the start transform, then
/// homes in on the end transform, where it hands its share of the pending amount to the currency
/// display it sits under. The flight settings are the display's current ones.
/// </summary>
public class cCollectableUiObjectParticle : MonoBehaviour
{
	private enum eState
	{
		NONE,
		DELAY,
		EXPLODE,
		HOMING,
	}

	private Transform			m_Start;
	private Transform			m_End;
	private cCurrencyDisplay	m_Display;

	private eState				m_State = eState.NONE;
	private float				m_fTimer;
	private int					m_nIndex;

	private bool				m_bHasBaseScale;
	private Vector3				m_BaseScale;
	private Vector3				m_BaseRotation;
	private Vector3				m_ExplodeFrom;
	private Vector3				m_ExplodeTo;

	public void SetStartAndEndTransforms(Transform start, Transform end)
	{
		m_Start = start;
		m_End = end;
	}

	public void Play(float fDelay, int index)
	{
		if (!m_bHasBaseScale)
		{
			// The pool sets the prefab's pose after creation, so it is taken on first use.
			m_BaseScale = transform.localScale;
			m_BaseRotation = transform.localEulerAngles;
			m_bHasBaseScale = true;
		}

		m_nIndex = index;
		m_fTimer = fDelay;
		m_State = eState.DELAY;

		// Hidden but active while waiting, so it already counts as in flight.
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);

		if (m_Display == null)
		{
			m_Display = GetComponentInParent<cCurrencyDisplay>();
		}
	}

	public void Stop()
	{
		m_State = eState.NONE;
		gameObject.SetActive(false);
	}

	void Update()
	{
		switch (m_State)
		{
			case eState.DELAY:
				m_fTimer -= Time.deltaTime;
				if (m_fTimer <= 0.0f)
				{
					StartExplode();
				}
				break;

			case eState.EXPLODE:
				{
					m_fTimer += Time.deltaTime;
					float fLength = m_Display != null ? m_Display.m_fExplosionLength : 0.25f;
					float t = fLength > 0.0f ? Mathf.Min(m_fTimer / fLength, 1.0f) : 1.0f;
					// Fast out, slowing to the burst point.
					float eased = 1.0f - (1.0f - t) * (1.0f - t);

					SetPosition(Vector3.Lerp(m_ExplodeFrom, m_ExplodeTo, eased));
					transform.localScale = Vector3.Lerp(Vector3.zero, GetFullScale(), eased);
					transform.localEulerAngles = m_BaseRotation + GetExplosionRotation() * eased;

					if (t >= 1.0f)
					{
						m_fTimer = 0.0f;
						m_State = eState.HOMING;
					}
				}
				break;

			case eState.HOMING:
				{
					m_fTimer += Time.deltaTime;
					float fDuration = m_Display != null ? m_Display.m_fHomingDuration : 0.45f;
					float t = fDuration > 0.0f ? Mathf.Min(m_fTimer / fDuration, 1.0f) : 1.0f;
					// Speeds up into the target.
					float eased = t * t;

					SetPosition(Vector3.Lerp(m_ExplodeTo, m_End.position, eased));
					transform.localEulerAngles = m_BaseRotation + GetExplosionRotation() + GetHomingRotation() * eased;

					if (t >= 1.0f)
					{
						Arrive();
					}
				}
				break;
		}
	}

	private void StartExplode()
	{
		m_ExplodeFrom = m_Start.position;

		Vector2 offset = Vector2.zero;
		if (m_Display != null)
		{
			offset.x = Random.Range(m_Display.m_CurrentExplosionMinDistance.x, m_Display.m_CurrentExplosionMaxDistance.x) * m_Display.m_CurrentExplosionDistance.x;
			offset.y = Random.Range(m_Display.m_CurrentExplosionMinDistance.y, m_Display.m_CurrentExplosionMaxDistance.y) * m_Display.m_CurrentExplosionDistance.y;
		}
		m_ExplodeTo = m_ExplodeFrom + new Vector3(offset.x, offset.y, 0.0f);

		m_fTimer = 0.0f;
		m_State = eState.EXPLODE;
		SetPosition(m_ExplodeFrom);
	}

	private void Arrive()
	{
		m_State = eState.NONE;

		if (m_Display != null)
		{
			// Still active here, so the display splits the pending amount over this particle too.
			m_Display.ReleaseDelayedItems();
			m_Display.PlaySound();
		}

		gameObject.SetActive(false);
	}

	private void SetPosition(Vector3 worldPos)
	{
		transform.position = worldPos;

		if (m_Display != null)
		{
			// Keeps the icon in front of the UI at the display's depth.
			Vector3 local = transform.localPosition;
			local.z = m_Display.m_StartingZPos;
			transform.localPosition = local;
		}
	}

	private Vector3 GetFullScale()
	{
		return m_Display != null ? m_BaseScale * m_Display.m_fParticleScaleMultiplier : m_BaseScale;
	}

	// Odd and even particles turn opposite ways so a burst doesn't spin in step.
	private Vector3 GetExplosionRotation()
	{
		Vector3 rotation = m_Display != null ? m_Display.m_CurrentExplosionRotation : Vector3.zero;
		return (m_nIndex % 2 == 0) ? rotation : rotation * -1.0f;
	}

	private Vector3 GetHomingRotation()
	{
		Vector3 rotation = m_Display != null ? m_Display.m_CurrentHomingRotation : Vector3.zero;
		return (m_nIndex % 2 == 0) ? rotation : rotation * -1.0f;
	}
}
