/*
 * Points pickup awarded when layer 20 touches it; contact from any other layer removes it at once.
 * After collection it plays its Pickup animation, and UpdatePickup deactivates it when that
 * animation ends.
 */
using UnityEngine;

public class cSailing_Pickup_Points : cSailing_Pickup
{	
	bool m_bCollecting = false;
	
	protected override void OnAwake()
	{
		m_PickupType = cSailing_PickupManager.ePickupType.POINTS;
	}

	protected override void OnSpawn()
	{
	}

	protected override void OnHitSomething( Collider other )
	{
		// A layer other than 20 deactivates the pickup immediately and gives no prize.
		switch( other.gameObject.layer )
		{
			case 20:
				
				cSailing_PickupManager.GetInstance().GiveAPrize( m_PickupType, transform );
				Collect();
				break;
			default:
				Deactivate();
				break;
		}
	}
	
	void Collect()
	{
		// m_Animator is used without a check here, so a points pickup needs an Animator on a
		// child.
		m_Animator.SetTrigger( "Pickup" );

		m_bCollecting = true;

		// Uses the generic pickup sound rather than the coin sound.
		cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.PICKUP_COLLECT );
		
		iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.Success);
	}
	
	protected override void UpdatePickup()
	{
		if( m_bCollecting )
		{
			if( m_Animator != null )
			{
				AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
		
				// Waits for the Pickup state to pass normalizedTime 1 outside a transition before
				// deactivating.
				if( stateInfo.IsName( "Pickup" ) )
				{
					if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1f && !m_Animator.IsInTransition(0))
					{
						//done collectin
					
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
