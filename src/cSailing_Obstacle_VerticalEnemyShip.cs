/*
 * Enemy ship obstacle that sails straight down the lane toward negative z at a random speed scaled
 * by difficulty. On spawn it rolls the speed, fires the move trigger and turns on its extra
 * effects. A hit picks a fixed destroy animation for each layer. Once dying, UpdateObstacle stops
 * moving it and deactivates it when the destroy animation completes.
 */
using UnityEngine;

public class cSailing_Obstacle_VerticalEnemyShip : cSailing_Obstacle
{
	bool m_bDying = false;
	
	public float m_MinSpeed = 1f;
	public float m_MaxSpeed = 2f;
	float m_MovementSpeed = 1f;
	
	float m_DifficultyAdjustment = 1f;

	cSailingShip m_SailingShip;

	protected override void AdditionalAwake()
	{
		// The difficulty modifier is read once and reused on every later spawn.
		m_DifficultyAdjustment = cMasterManager.GetInstance().m_DifficultyManager.GetSailingObstacleSpeedModifier();
		// A direct cast, so the visibility component must be a cSailingShip or null.
		m_SailingShip = (cSailingShip)m_DestructableVisibility;
	}

	protected override void OnSpawn()
	{
		// Example: a range of 1 to 2 scaled by 0.8 gives a speed between 0.8 and 1.6 units per
		// second.
		m_MovementSpeed = Random.Range( m_MinSpeed, m_MaxSpeed );
		
		m_MovementSpeed *= m_DifficultyAdjustment;
		
		ActivateTrigger( m_SailingShip.m_MoveTrigger );

		// m_SailingShip is used here without a null check, so it must be set before any spawn.
		m_SailingShip.SetExtraPFXActive(true);
		
		m_Collider.enabled = true;
		
		m_bDying = false;
	}
	
	protected override void OnHitSomething(  Collider other )
	{		
		// Layers map to fixed GetDestroyTrigger indexes; layer 26 and unlisted layers cause no
		// reaction.
		switch( other.gameObject.layer )
		{
			case 19:
			
				//player left
				Die( 1 );
				break;
				
			case 20:
				//player mid
				
				Die( 4 );
				break;
				
			case 22:
			
				//sea monster
				Die( 2 );
				break;

			case 23:
			
				//player men
				Die( 0 );
				break;
				
			case 24:
			
				//player wome
				Die( 3 );				
				break;
				
			case 25:
			
				//player right
				Die( 1 );
				break;
				
			case 26:
			
				//boss
				break;
		}
	}
	
	void Die(int deathAnimIndex)
	{
		ActivateTrigger( m_SailingShip.GetDestroyTrigger( deathAnimIndex ) );
		ActivateTrigger( m_SailingShip.m_DestroyPFXTrigger );
		
		if( m_SailingShip != null )
		{
			m_SailingShip.ShowDestructables();
			m_SailingShip.SetExtraPFXActive( false );
		}

		m_bDying = true;
	}

	protected override void UpdateObstacle()
	{
		//move!

		if( m_bDying )
		{
			if( m_Animator != null )
			{
				AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);

				// Relies on each destroy state being named like its trigger, because the state
				// hash is compared with the trigger hashes.
				if( (stateInfo.shortNameHash == m_SailingShip.m_DestroyTrigger )
				   || ( stateInfo.shortNameHash == m_SailingShip.m_Destroy2Trigger )
				   || ( stateInfo.shortNameHash == m_SailingShip.m_Destroy3Trigger )
				   || ( stateInfo.shortNameHash == m_SailingShip.m_Destroy4Trigger )
				   || ( stateInfo.shortNameHash == m_SailingShip.m_Destroy5Trigger ) )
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
		else
		{
			Vector3 objectPosition = transform.localPosition;
			// At speed 1.5 and 0.02 s per frame, z drops by 0.03 each frame.
			objectPosition.z -= m_MovementSpeed * Time.deltaTime;
			transform.localPosition = objectPosition;
		}
	}
}
