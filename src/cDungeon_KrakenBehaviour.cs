/*
 * Cycles a tentacle hazard between idle and slapping, and switches it to a mental state when the
 * player lands. Awake collects each tentacle's child Animator and BoxCollider into lists. Update
 * advances a timer for the current state and calls SetState, which fires animator triggers,
 * disables colliders and resets the timer. Tentacles slap one at a time in list order, and the
 * eye's rotation follows the player's position every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class cDungeon_KrakenBehaviour : MonoBehaviour 
{
	enum eState
	{
		STATE_IDLE,
		STATE_SLAPPING,
		STATE_MENTAL
	}

	public float m_IdleTime;
	
	public float m_SlapTime = 0.5f;

	public float m_SlappingDelayTime = 1.4f;

	public GameObject m_Eye;
	public GameObject[] m_Tentacles;
	
	Animator m_EyeAnimator;

	List<Animator> m_Animators = new List<Animator>();
	List<BoxCollider> m_Colliders = new List<BoxCollider>();

	cIngameSound m_InGameSound;
	
	eState m_State;
	float m_fTimer;
	float m_fSlappingTimer;
	int m_SlapIndex;

	void Awake()
	{
		m_InGameSound = GetComponent<cIngameSound>();
		m_EyeAnimator = m_Eye.GetComponentInChildren<Animator>();
		
		for( int TentacleIndex=0; TentacleIndex<m_Tentacles.Length; TentacleIndex++ )
		{
			Animator SearchAnimator = m_Tentacles[ TentacleIndex ].GetComponentInChildren<Animator>();
			BoxCollider SearchCollider = m_Tentacles[ TentacleIndex ].GetComponentInChildren<BoxCollider>();
			
			if( SearchAnimator != null )
			{
				m_Animators.Add( SearchAnimator );	
			}
			
			if( SearchCollider != null )
			{
				m_Colliders.Add( SearchCollider );	
			}
		}
	}
	
	void OnEnable()
	{
		m_State = eState.STATE_IDLE;
		m_SlapIndex = 0;
		
		SetState( eState.STATE_IDLE );
	}
	
	void Update()
	{
		switch( m_State )
		{
		case eState.STATE_IDLE:
			{
				m_fTimer += Time.deltaTime;
		
				if( m_fTimer >= m_IdleTime )
				{
					SetState( eState.STATE_SLAPPING );
				}			
			}
			break;
		case eState.STATE_SLAPPING:
			{
				m_fTimer += Time.deltaTime;
				
				if( m_fSlappingTimer > 0.0f )
				{
					m_fSlappingTimer -= Time.deltaTime;
					
					if( m_fSlappingTimer <= 0.0f )
					{
						m_fSlappingTimer = 0.0f;
						
						// The active tentacle's collider is armed only once the delay has run out.
						// With the defaults it turns on 1.4 s into the slap and stays on until the
						// return to idle at 1.9 s.
						m_Colliders[ m_SlapIndex ].enabled = true;
					}
				}
				
				if( m_fTimer >= m_SlapTime + m_SlappingDelayTime )
				{
					SetState( eState.STATE_IDLE );
				}
			}
			break;
		}
		
		// Direction points from the player to the kraken, so the eye's forward axis is turned away
		// from the player. A Slerp factor of deltaTime*10 eases it there over a few frames.
		Vector3 direction = transform.position - cDungeon_PlayerController.GetInstance().transform.position;

		m_Eye.transform.rotation = Quaternion.Slerp( m_Eye.transform.rotation, Quaternion.LookRotation( direction ), Time.deltaTime * 10.0f );
	}
	
	public void OnPlayerLand()
	{
		SetState( eState.STATE_MENTAL );
	}
	
	public bool ShouldDie()
	{
		// True in both the slapping and the mental state.
		return( m_State != eState.STATE_IDLE );
	}
	
	void SetState( eState State )
	{
		switch( State )
		{
		case eState.STATE_IDLE:
			{
				if( m_State == eState.STATE_SLAPPING )
				{
					m_Animators[ m_SlapIndex ].SetTrigger( "Reset" );
					// The index advances only when a slap ends, so tentacles take turns. With 3
					// animators the index runs 0, 1, 2, 0.
					m_SlapIndex = ( m_SlapIndex + 1 ) % m_Animators.Count;
				}
				
				for( int ColliderIndex=0; ColliderIndex<m_Colliders.Count; ColliderIndex++ )
				{
					m_Colliders[ ColliderIndex ].enabled = false;
				}
				
				m_fSlappingTimer = 0.0f;
			}
			break;
		case eState.STATE_SLAPPING:
			{
				m_Animators[ m_SlapIndex ].SetTrigger( "Slap" );

				m_fSlappingTimer = m_SlappingDelayTime;

				m_EyeAnimator.SetTrigger( "Slap" );
			}
			break;
		case eState.STATE_MENTAL:
			{
					for( int AnimIndex=0; AnimIndex<m_Animators.Count; AnimIndex++ )
					{
						m_Animators[ AnimIndex ].SetTrigger( "Mental" );
					}
			
				m_EyeAnimator.SetTrigger( "Mental" );
				
				if( m_InGameSound != null )
				{
					m_InGameSound.PlaySound();
				}
			}
			break;
		}
		
		m_State = State;
		
		// Every state change restarts the shared timer. Update has no case for the mental state,
		// so the kraken stays in it.
		m_fTimer = 0.0f;
	}
}
