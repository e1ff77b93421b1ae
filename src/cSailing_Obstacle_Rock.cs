/*
 * Rock obstacle that shatters on any contact. Die starts the Destroy animation and reveals the
 * destructable pieces. UpdateObstacle deactivates the rock after that animation has completed.
 */
using UnityEngine;

public class cSailing_Obstacle_Rock : cSailing_Obstacle
{
	bool m_bDying = false;
	
	protected override void AdditionalAwake()
	{
	}

	protected override void OnSpawn()
	{
		// Reset on each spawn so that a death from a previous activation does not carry over.
		m_bDying = false;
	}
		
	protected override void OnHitSomething( Collider other )
	{
		// A sea monster on layer 22 breaks the rock without sound; every other layer also plays
		// the crash sound.
		switch( other.gameObject.layer )
		{
			case 22:

				//sea monster
			
				Die();
				break;
				
			default:
			
				Die();
			
				cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.DEATH_SHIP_CRASH );
			
				break;
				
		}
	}

	void Die()
	{
		ActivateTrigger( "Destroy" );
		
		if( m_DestructableVisibility != null )
		{
			m_DestructableVisibility.ShowDestructables();
		}
		
		m_bDying = true;
	}

	protected override void UpdateObstacle()
	{
		// Waits until the Destroy state passes normalizedTime 1 outside a transition; with no
		// Animator the rock is removed immediately.
		if( m_bDying )
		{
			if( m_Animator != null )
			{
				AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);

				if( stateInfo.IsName ("Destroy"))
				{
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1f && !m_Animator.IsInTransition(0))
					{
						Deactivate();		
					}
				}
			}
			else
			{
				Deactivate();
			}
		}
	}
}
