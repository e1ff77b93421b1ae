/*
 * Base class for collectible pickups. It routes Unity's Awake, OnEnable, Update and trigger
 * callbacks to abstract hooks. It also deactivates a pickup once the pickup falls behind the
 * camera.
 */
using UnityEngine;

public abstract class cSailing_Pickup : MonoBehaviour
{
	protected Animator m_Animator;
	
	[HideInInspector]
	public cSailing_PickupManager.ePickupType m_PickupType;
	protected float m_CameraZPosExtra = 9f;

	protected abstract void OnHitSomething( Collider other );
	protected abstract void OnSpawn();
	/// <summary>
	/// A subclass must use OnAwake, since declaring its own Awake would hide this one and skip the
	/// Animator lookup.
	/// </summary>
	protected abstract void OnAwake(); //don't use Awake()
	protected abstract void UpdatePickup();
	
	void OnTriggerEnter( Collider other )
	{
		OnHitSomething( other );
	}

	void Awake()
	{
		m_Animator = transform.GetComponentInChildren<Animator>();
		OnAwake();
	}

	void OnEnable()
	{
		// OnEnable runs on every activation, so OnSpawn is called each time the object is switched
		// on, not only the first time.
		OnSpawn();
	}

	void Update()
	{
		UpdatePickup();
		// Runs after UpdatePickup, so a pickup that moves off screen this frame is still removed.
		CheckOffScreen();
	}

	void CheckOffScreen()
	{
		// Example: with the camera at z 50 and the default margin of 9, the pickup deactivates
		// once its local z drops below 41.
		if( transform.localPosition.z < cSailing_PlayerManager.GetInstance().GetCameraZPos() - m_CameraZPosExtra )
		{
			Deactivate();
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
