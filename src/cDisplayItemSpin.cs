using UnityEngine;

/// <summary>
/// 3D currency icon beside a counter that makes one full turn about its local y axis each time
/// Spin is called.
/// </summary>
public class cDisplayItemSpin : MonoBehaviour
{
	public float			m_fSpinTime = 0.5f;

	private Vector3			m_StartRotation;
	private float			m_fTimer;
	private bool			m_bSpinning;

	void Awake()
	{
		m_StartRotation = transform.localEulerAngles;
	}

	void OnDisable()
	{
		m_bSpinning = false;
		transform.localEulerAngles = m_StartRotation;
	}

	/// <summary>
	/// A spin during a spin starts again from the rest pose.
	/// </summary>
	public void Spin()
	{
		m_fTimer = 0.0f;
		m_bSpinning = true;
	}

	void Update()
	{
		if (!m_bSpinning)
		{
			return;
		}

		m_fTimer = Mathf.Min(m_fTimer + Time.deltaTime, m_fSpinTime);
		float t = m_fSpinTime > 0.0f ? m_fTimer / m_fSpinTime : 1.0f;
		// Eased in and out, so the turn starts and ends slowly.
		float eased = t * t * (3.0f - 2.0f * t);

		transform.localEulerAngles = new Vector3(m_StartRotation.x, m_StartRotation.y + eased * 360.0f, m_StartRotation.z);

		if (t >= 1.0f)
		{
			m_bSpinning = false;
			transform.localEulerAngles = m_StartRotation;
		}
	}
}
