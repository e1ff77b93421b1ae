/*
 * Drives the player's ship. On Awake it sets up the child cSailingShip for sailing, and it
 * forwards trigger collisions to the player manager. TriggerAnim maps the controller's own
 * animation enum onto the ship's trigger hashes. Destroy and reset also toggle the death and
 * resurrection effects and the destructable pieces.
 */
using UnityEngine;

public class cSailing_ShipController : MonoBehaviour
{
	public enum eAnimTriggers
	{
		IDLE,
		LEFT,
		RIGHT,
		DESTROY,
		RESET,
		STOP,
		MOVE
	}
	
	Animator m_Animator;

	[HideInInspector]
	public cSailingShip m_SailingShip;
	
	public GameObject m_RessurectionPFX;

	void Awake()
	{
		// Passing true also searches inactive children for the Animator and the ship.
		m_Animator = transform.GetComponentInChildren<Animator>(true);
		m_SailingShip = transform.GetComponentInChildren<cSailingShip>(true);
		
		// Sets the sailing state: the sailing material, hidden destructables, and the wake and
		// extra effects turned on.
		m_SailingShip.SetMaterialToSailing();
		m_SailingShip.HideDestructables();
		m_SailingShip.SetTrailsAndWakeHolderActive(true);
		m_SailingShip.SetExtraPFXActive(true);
	}
	
	void OnTriggerEnter( Collider other )
	{
		cSailing_PlayerManager.GetInstance().CollisionTriggered( other );
	}

	/// <summary>
	/// index is only used by DESTROY, where GetDestroyTrigger maps any value outside 0 to 4 to the
	/// first destroy trigger.
	/// </summary>
	public void TriggerAnim( eAnimTriggers anim, int index = 0 )
	{
		switch( anim )
		{
		case eAnimTriggers.IDLE:
			m_Animator.SetTrigger( m_SailingShip.m_IdleTrigger );
			break;
		case eAnimTriggers.LEFT:
			m_Animator.SetTrigger( m_SailingShip.m_LeftTrigger );
			break;
		case eAnimTriggers.RIGHT:
			m_Animator.SetTrigger( m_SailingShip.m_RightTrigger );
			break;
		case eAnimTriggers.DESTROY:
			m_Animator.SetTrigger( m_SailingShip.GetDestroyTrigger(index) );
			m_Animator.SetTrigger( m_SailingShip.m_DestroyPFXTrigger );
				
			m_SailingShip.SetDeathPFXActive(true);
			m_SailingShip.ShowDestructables();
			break;
		case eAnimTriggers.RESET:
			// RESET fires the Resurrection hash, not m_ResetTrigger.
			m_Animator.SetTrigger( m_SailingShip.m_RespawnTrigger );
			
			if( m_RessurectionPFX != null )
			{
				m_RessurectionPFX.SetActive(true);
			}
			
			m_SailingShip.HideDestructables();
			break;
		case eAnimTriggers.STOP:
			m_Animator.SetTrigger( m_SailingShip.m_StopTrigger );
			break;
		case eAnimTriggers.MOVE:
			m_Animator.SetTrigger( m_SailingShip.m_MoveTrigger );			
			break;
		}
	}
}
