/*
 * Drives a stamping block through a repeating up phase and down phase, firing the Animator's
 * "Warning" trigger when it goes down and "Idle" when it comes back up. Each enable restarts the
 * cycle in the up phase, with the timer set negative by m_Delay so blocks can be staggered. The
 * timer stops while the game's time scale is zero.
 */
using UnityEngine;

//=============================================================================
// Class cDungeon_StampingBlockBehaviour
//=============================================================================
public class cDungeon_StampingBlockBehaviour : MonoBehaviour
{
	//=============================================================================
	// Types
	//=============================================================================
	enum eState
	{
		STATE_UP = 0,
		STATE_DOWN
	}

	//=============================================================================
	// Variables
	//=============================================================================
	public float m_UpTime = 1.0f;
	public float m_DownTime = 1.25f;
	public float m_Delay = 0.0f;
	private eState m_State = eState.STATE_UP;
	private float m_fTimer = 0.0f;

	private Animator m_Animator = null;

	//=============================================================================
	// Functions
	//=============================================================================
	//-----------------------------------------------------------------------------
	// Name: Awake
	//-----------------------------------------------------------------------------
	void Awake()
	{
		// Takes the first Animator on this object or its children, which the triggers in Update
		// rely on.
		m_Animator = GetComponentInChildren<Animator>();
	}

	//-----------------------------------------------------------------------------
	// Name: OnEnable
	//-----------------------------------------------------------------------------
	void OnEnable()
	{
		m_State = eState.STATE_UP;
		// With Delay 0.5 and UpTime 1, the first "Warning" fires 1.5 s after enabling.
		m_fTimer = -m_Delay;
	}

	//-----------------------------------------------------------------------------
	// Name: Update
	//-----------------------------------------------------------------------------
	void Update()
	{
		if (Time.timeScale > 0.0f)
		{
			switch (m_State)
			{
				case eState.STATE_UP:
					{
						m_fTimer += Time.deltaTime;

						if (m_fTimer >= m_UpTime)
						{
							m_Animator.SetTrigger("Warning");
							// Subtracting rather than zeroing keeps the overshoot, so the cycle
							// does not drift. A timer at 1.02 with UpTime 1 carries 0.02 into the
							// down phase.
							m_fTimer -= m_UpTime;
							m_State = eState.STATE_DOWN;
						}
						break;
					}
				case eState.STATE_DOWN:
					{
						m_fTimer += Time.deltaTime;

						if (m_fTimer >= m_DownTime)
						{
							m_Animator.SetTrigger("Idle");
							m_fTimer -= m_DownTime;
							m_State = eState.STATE_UP;
						}
						break;
					}
			}
		}
	}
}
