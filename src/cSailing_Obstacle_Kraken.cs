/*
 * Kraken obstacle that reacts to whatever touches it. A hit from layer 20 makes it attack, and
 * hits from layers 22 or 24 make it hit back; each of these marks it as dying. UpdateObstacle then
 * deactivates it once its non-idle animation finishes. Layers the switch does not list deactivate
 * it immediately.
 */
using UnityEngine;

public class cSailing_Obstacle_Kraken : cSailing_Obstacle
{	
	public GameObject m_PFX;
	
	bool m_bDying = false;

	protected override void AdditionalAwake()
	{
	}

	protected override void OnSpawn()
	{
		// m_PFX is used without a null check, so it must be assigned in the prefab.
		m_PFX.SetActive(true);
		// Cleared because a reused kraken may have reacted on its last spawn.
		m_bDying = false;
	}
		
	protected override void OnHitSomething( Collider other )
	{
		// Layers 19, 23, 25 and 26 change nothing; only layers missing from the list reach the
		// default branch.
		switch( other.gameObject.layer )
		{
			case 19:

				//player left
				break;

			case 20:

				//player mid
				
				ActivateTrigger( "Attack" );
				
				cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.DEATH_SHIP_KRAKEN );
				
				
				m_bDying = true; 
				
				break;
				
			case 22:

				//sea monster
				
				//hit back
				ActivateTrigger( "Hit_Back" );
				
				m_bDying = true;
				break;

			case 23:

				//player men
				
				break;
				
			case 24:
				//player wome
				
				ActivateTrigger( "Hit_Back" );
				
				cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.DEATH_SHIP_KRAKEN );
				
				m_bDying = true;
				
				break;
				
			case 25:
			
				//player right
			
				break;
				
			case 26:
			
				//boss
				break;
			
			default:
			
				//nothing
				
				Deactivate();
				
				break;
		}
	}

	protected override void UpdateObstacle()
	{
		if( m_bDying )
		{
			if( m_Animator != null )
			{
				AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
		
				// Any state other than Kraken_Idle counts as the reaction, so this single check
				// covers both the Attack and the Hit_Back animation.
				if( !stateInfo.IsName( "Kraken_Idle" ) )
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
