/*
 * Drops a hammer hazard a set time after the player lands: OnPlayerLand starts the countdown,
 * Update advances it only while unpaused, and the hammer object is activated once when it runs
 * out.
 */
using UnityEngine;

public class cDungeon_HammerGroundBehaviour : MonoBehaviour
{
	public float m_TriggerTime;

	public cDungeon_DroppingHazardBehaviour m_Hammer;

	float m_fTimer = 0.0f;

	bool m_bLanded = false;
	bool m_bDropped = false;

	void Awake()
	{
	
	}

	void OnEnable()
	{
		m_bLanded = false;
		m_bDropped = false;
		m_fTimer = 0.0f;

		m_Hammer.gameObject.SetActive( false );
	}

	void Update()
	{
		if( m_bLanded && !m_bDropped && Time.timeScale>0 )
		{
			m_fTimer += Time.deltaTime;

			if( m_fTimer >= m_TriggerTime )
			{
				m_bDropped = true;
				m_Hammer.gameObject.SetActive( true );
			}
		}
	}

	public void OnPlayerLand()
	{
		m_bLanded = true;
		// Each landing, even after a drop, restarts the countdown from zero.
		m_bDropped = false;
		m_fTimer = 0.0f;
	}

	public bool HasLandedOn()
	{
		return m_bLanded;
	}
}
