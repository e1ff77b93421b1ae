/*
 * Enemy ship obstacle that crosses the lanes sideways at a random speed scaled by difficulty. On
 * spawn it picks a direction, turns to face it and fires the move trigger. A hit chooses one of
 * the ship's five destroy animations depending on the layer struck. UpdateObstacle slides it along
 * local x until it is dying, then deactivates it when the destroy animation ends. It depends on
 * m_DestructableVisibility being a cSailingShip for its trigger hashes and effects.
 */
using UnityEngine;

public class cSailing_Obstacle_HorizontalEnemyShip : cSailing_Obstacle
{
	bool m_bGoingLeft = false;
	
	public float m_MinSpeed = 1f;
	public float m_MaxSpeed = 2f;
	float m_MovementSpeed = 1f;
	
	float m_DifficultyAdjustment = 1f;

	cSailingShip m_SailingShip;
	
	bool m_bDying = false;

	protected override void AdditionalAwake()
	{
		// Read once here, so the same modifier applies to every spawn of this instance.
		m_DifficultyAdjustment = cMasterManager.GetInstance().m_DifficultyManager.GetSailingObstacleSpeedModifier();
		// A direct cast: a non-null component of another type throws, while null stays null.
		m_SailingShip = (cSailingShip)m_DestructableVisibility;
	}

	protected override void OnSpawn()
	{
		// Random.Range(0,2) returns 0 or 1, giving an even chance of travelling left.
		m_bGoingLeft = Random.Range(0,2) == 0;
		
		//set rotation
		Vector3 objectRotation = transform.localEulerAngles;
		// A yaw of -90 or 90 degrees turns the ship toward its direction of travel.
		objectRotation.y = m_bGoingLeft ? -90 : 90;
		transform.localEulerAngles = objectRotation;
		
		if( m_SailingShip != null )
		{
			m_SailingShip.SetExtraPFXActive( true );
		}

		m_Collider.enabled = true;
		// Example: a range of 1 to 2 with a difficulty modifier of 1.5 yields a speed between 1.5
		// and 3 units per second.
		m_MovementSpeed = Random.Range( m_MinSpeed, m_MaxSpeed );
		m_MovementSpeed *= m_DifficultyAdjustment;
		
		ActivateTrigger( m_SailingShip.m_MoveTrigger );
		
		m_bDying = false;
	}
	
	protected override void OnHitSomething( Collider other )
	{
		// Each layer picks an index for GetDestroyTrigger; on layers 20 and 24 the indexes 3 and 4
		// swap with the travel direction. Layer 26 and unlisted layers leave the ship untouched.
		switch( other.gameObject.layer )
		{
			case 19:
			
				//player left
				Die( 1 );
				break;
				
			case 20:
			
				//player mid
				
				Die( m_bGoingLeft ? 4 : 3 );
				
				cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.DEATH_SHIP );
				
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
				
				Die( m_bGoingLeft ? 3 : 4 );
				
				cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.DEATH_SHIP );
							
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
		// Both the chosen destroy trigger and the shared destroy-effect trigger go to this
		// obstacle's Animator.
		ActivateTrigger( m_SailingShip.GetDestroyTrigger(deathAnimIndex) );
		ActivateTrigger( m_SailingShip.m_DestroyPFXTrigger );
		
		if( m_SailingShip )
		{
			m_SailingShip.ShowDestructables();
			m_SailingShip.SetExtraPFXActive(false);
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

				// Matches the current state's short name hash against the destroy trigger hashes,
				// so this only works while each destroy state has the same name as its trigger.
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
			// Moves in local space by speed times frame time; for example, speed 2 at 0.02 s per
			// frame shifts x by 0.04.
			Vector3 objectPosition = transform.localPosition;
			if( m_bGoingLeft ) objectPosition.x -= m_MovementSpeed * Time.deltaTime;
			else objectPosition.x += m_MovementSpeed * Time.deltaTime;
			transform.localPosition = objectPosition;
		}
	}
}
