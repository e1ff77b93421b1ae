/*
 * Coin pickup collected only by the player's middle collider on layer 20. Collecting awards the
 * prize through the pickup manager and plays sound, effect and haptics. The object stays alive
 * until its Pickup animation finishes.
 */
using UnityEngine;

public class cSailing_Pickup_Coins : cSailing_Pickup
{
	bool m_bCollecting = false;	

	protected override void OnAwake()
	{
		m_PickupType = cSailing_PickupManager.ePickupType.COINS;
	}

	protected override void OnSpawn()
	{
		// Cleared on every activation so a coin that was collected earlier starts fresh.
		m_bCollecting = false;
	}
		
	protected override void OnHitSomething( Collider other )
	{
		// Only layer 20 collects; other layers are ignored, so obstacles do not remove coins.
		switch( other.gameObject.layer )
		{
			case 20:
				
				cSailing_PickupManager.GetInstance().GiveAPrize( m_PickupType, transform );
				Collect();
				break;
		}
	}
	
	void Collect()
	{
		// The Animator may be missing; in that case UpdatePickup deactivates the coin on the next
		// frame.
		if( m_Animator )
		{
			m_Animator.SetTrigger( "Pickup" );
		}
	
		m_bCollecting = true;

		cAudioManager.GetInstance().TryPlaySound( cAudioManager.eSound.COLLECT_COIN );
		
		//spawn collect effect
		cEffectManager.GetInstance().SpawnEffect(eEffectTypes.EFFECT_TYPE_COIN_PICKUP, this.transform.position, Vector3.zero, null );
		
		// Triggers the haptic success feedback on every collection.
		iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.Success);
	}
	
	protected override void UpdatePickup()
	{
		// Deactivates only after the Pickup state passes normalizedTime 1 with no transition
		// pending.
		if( m_bCollecting )
		{
			if( m_Animator != null )
			{
				AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
		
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
