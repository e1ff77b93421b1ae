using System;
using UnityEngine;

/// <summary>
/// On/off cycle of one fire pit, driven by its set (which forwards Awake, OnEnable and Update).
/// The flames burn for m_OnTime, go out for m_OffTime, and the warning glow fades in over the last
/// m_WarningTime before they burn again. m_Delay shifts the first cycle.
/// </summary>
[Serializable]
public class cFirePit
{
	public cDungeon_FirePitBehaviour m_FirePit;
	public float m_OnTime = 2.0f;
	public float m_OffTime = 2.0f;
	public float m_WarningTime = 0.5f;
	public float m_Delay;

	private bool m_bOn;
	private bool m_bWarning;
	private bool m_bApplied;
	private float m_fTimer;

	public void Awake()
	{
		m_bOn = true;
		m_bApplied = false;
	}

	/// <summary>
	/// Every use of the set restarts the cycle lit. The pit itself is only switched in Update,
	/// once its own Awake has certainly run.
	/// </summary>
	public void OnEnable()
	{
		m_bOn = true;
		m_bWarning = false;
		m_bApplied = false;
		m_fTimer = -m_Delay;
	}

	public void Update()
	{
		if (!m_bApplied)
		{
			m_FirePit.Activate(m_bOn);
			m_bApplied = true;
		}

		if (Time.timeScale <= 0.0f)
		{
			return;
		}

		m_fTimer += Time.deltaTime;

		if (m_bOn)
		{
			if (m_fTimer >= m_OnTime)
			{
				m_fTimer -= m_OnTime;
				m_bOn = false;
				m_FirePit.Activate(false);
				m_FirePit.ActivateWarning(false, m_WarningTime);
			}
		}
		else
		{
			if (!m_bWarning && m_fTimer >= m_OffTime - m_WarningTime)
			{
				m_bWarning = true;
				m_FirePit.ActivateWarning(true, m_WarningTime);
			}

			if (m_fTimer >= m_OffTime)
			{
				m_fTimer -= m_OffTime;
				m_bOn = true;
				m_bWarning = false;
				m_FirePit.Activate(true);
			}
		}
	}
}
