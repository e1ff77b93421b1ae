/*
 * Opens and closes an animated arm on a timer and reports whether the arm's current angle is in
 * the lethal range. OnEnable draws random open and closed durations once. Update alternates
 * between them while unpaused, firing the Close and Open triggers. ShouldDie reads the arm's local
 * rotation on one chosen axis.
 */
using UnityEngine;

public class cDungeon_OpenCloseBehaviour : MonoBehaviour 
{
	public enum eAxis
	{
		X,
		Y,
		Z
	}

	enum eState
	{
		STATE_OPEN,
		STATE_CLOSED
	}

	public GameObject m_Arm;
	
	public float m_Delay;
	
	public float m_MinOpenTime;
	public float m_MaxOpenTime;

	public float m_MinCloseTime;
	public float m_MaxCloseTime;
	
	public float m_DeathAngle;
	public bool m_GreaterThanDeathAngle = true;
	public eAxis m_DeathAngleAxis = eAxis.Y;
	
	eState m_State;
	float m_fTimer;
	float m_fOpenTime;
	float m_fClosedTime;
	
	Animator m_Animator;

	cIngameSound m_InGameSound;
	
	void Awake()
	{
		m_InGameSound = GetComponent<cIngameSound>();
		
		m_Animator = GetComponentInChildren<Animator>();
	}
	
	void OnEnable()
	{
		m_fOpenTime = Random.Range( m_MinOpenTime, m_MaxOpenTime );
		m_fClosedTime = Random.Range( m_MinCloseTime, m_MaxCloseTime );
		
		m_State = eState.STATE_OPEN;
		// A negative start makes the first opening last m_Delay longer.
		m_fTimer = -m_Delay;
	}
	
	void Update()
	{
		if( Time.timeScale > 0 )
		{
			switch( m_State )
			{
			case eState.STATE_OPEN:
				{
					m_fTimer += Time.deltaTime;

					if( m_fTimer >= m_fOpenTime )
					{
						m_Animator.SetTrigger( "Close" );
					
						// Subtracting instead of zeroing keeps the frame's overshoot, so the cycle
						// does not drift.
						m_fTimer -= m_fOpenTime;
						m_State = eState.STATE_CLOSED;
						
						if( m_InGameSound != null )
						{
							m_InGameSound.PlaySound( true );
						}
					}

				}
				break;
			case eState.STATE_CLOSED:
				{
					m_fTimer += Time.deltaTime;

					if( m_fTimer >= m_fClosedTime )
					{
						m_Animator.SetTrigger( "Open" );
					
						m_fTimer -= m_fClosedTime;
						m_State = eState.STATE_OPEN;
					}
				}
				break;
			}
		}
	}
	
	public bool ShouldDie()
	{
		Vector3 MyRotation = m_Arm.transform.localEulerAngles;
		
		float AngleToTest = MyRotation.x;
		
		if( m_DeathAngleAxis == eAxis.Y )
		{
			AngleToTest = MyRotation.y;
		}
		else if( m_DeathAngleAxis == eAxis.Z )
		{
			AngleToTest = MyRotation.z;
		}

		// Maps the 0..360 euler reading to -180..180 and then takes its magnitude, so the test is
		// symmetric about zero. For example, 350 becomes 10.
		AngleToTest = ( AngleToTest > 180 ) ? ( AngleToTest - 360 ) : ( AngleToTest );
		AngleToTest = Mathf.Abs( AngleToTest );

		if( m_GreaterThanDeathAngle )
		{
			if( AngleToTest >= m_DeathAngle )
			{
				return true;
			}
		}
		else
		{
			if( AngleToTest <= m_DeathAngle )
			{
				return true;
			}
		}
		
		return false;
	}
}
