/*
 * Debris obstacle that breaks on any contact. Each collision starts its Destroy animation and
 * reveals the destructable parts. UpdateObstacle then deactivates it once that animation has
 * played through.
 */
using UnityEngine;

public class cSailing_Obstacle_Debris : cSailing_Obstacle
{
	bool m_bDying = false;
	
	protected override void AdditionalAwake()
	{
	}

	protected override void OnSpawn()
	{
		// Cleared on each spawn so a death from an earlier activation does not carry over.
		m_bDying = false;
	}
		
	protected override void OnHitSomething( Collider other )
	{
		// Layer 22 destroys the debris silently, while any other layer also plays the crash sound.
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
		// Deactivates only after the Destroy state has passed normalizedTime 1 with no transition
		// pending; without an Animator it deactivates at once.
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
