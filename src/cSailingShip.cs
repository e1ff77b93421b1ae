/*
 * Holds the parts of one ship model that other scripts drive: cached Animator trigger hashes, the
 * ship's renderers, and its wake, extra and death effect objects. The ship controller and the
 * enemy-ship obstacles read these hashes to fire triggers on their own Animators. They also call
 * the toggle methods here as the ship spawns, moves or is destroyed. Awake must run before
 * SetMaterialToSailing, because the renderer array is only filled there.
 */
using UnityEngine;

public class cSailingShip : cSailing_DestructableVisability {

	public GameObject m_ChestHolder;

	public Material m_SailingMaterial;
	
	//animation triggers
	[HideInInspector]
	public int m_StopTrigger = Animator.StringToHash( "Stop" );
	[HideInInspector]
	public int m_MoveTrigger = Animator.StringToHash( "Move" );

	[HideInInspector]
	public int m_IdleTrigger = Animator.StringToHash( "Idle" );
	[HideInInspector]
	public int m_LeftTrigger = Animator.StringToHash( "Left" );
	[HideInInspector]
	public int m_RightTrigger = Animator.StringToHash( "Right" );
	[HideInInspector]
	public int m_DestroyTrigger = Animator.StringToHash( "Destroy" );
	[HideInInspector]
	public int m_Destroy2Trigger = Animator.StringToHash( "Destroy_2" );
	[HideInInspector]
	public int m_Destroy3Trigger = Animator.StringToHash( "Destroy_3" );
	[HideInInspector]
	public int m_Destroy4Trigger = Animator.StringToHash( "Destroy_4" );
	[HideInInspector]
	public int m_Destroy5Trigger = Animator.StringToHash( "Destroy_5" );
	[HideInInspector]
	public int m_ResetTrigger = Animator.StringToHash( "Reset" );
	[HideInInspector]
	public int m_RespawnTrigger = Animator.StringToHash( "Resurrection" );
	[HideInInspector]
	public int m_DestroyPFXTrigger = Animator.StringToHash( "DestroyPFX" );

	Renderer[] m_Renderers;

	public ParticleSystem m_PFX_ShipWake;
	
	public GameObject m_TrailsAndWakesHolder;
	
	public GameObject m_ExtraPFXHolder;
	
	public GameObject m_DeathPFX;

	void Awake()
	{
		// Passing true also collects renderers on inactive children, so parts that are hidden at
		// this point still receive the sailing material later.
		m_Renderers = transform.GetComponentsInChildren<Renderer>(true);
	}
	
	/// <summary>
	/// Maps indexes 0 to 4 onto the five destroy triggers; any other index, including negatives,
	/// falls back to the first destroy trigger.
	/// </summary>
	public int GetDestroyTrigger(int index)
	{
		switch(index)
		{
		case 0:
			return m_DestroyTrigger;
		case 1:
			return m_Destroy2Trigger;
		case 2:
			return m_Destroy3Trigger;
		case 3:
			return m_Destroy4Trigger;
		case 4:
			return m_Destroy5Trigger;
		default:
			return m_DestroyTrigger;
		}
	}
	
	public int GetRandomDestroyTrigger()
	{
		// The integer form of Random.Range excludes its upper bound, so this picks 0 to 4 and can
		// reach each of the five destroy triggers.
		int randomIndex = Random.Range(0,5);

		return GetDestroyTrigger( randomIndex );
	}
	
	public void SetMaterialToSailing()
	{
		// Assigning sharedMaterial swaps the asset directly rather than creating a separate
		// material instance for each renderer.
		for( int i = 0; i < m_Renderers.Length; i++ )
		{
			m_Renderers[i].sharedMaterial = m_SailingMaterial;
		}
	}
	
	public void SetTrailsAndWakeHolderActive( bool turnOn )
	{
		m_TrailsAndWakesHolder.SetActive( turnOn );
	}
	
	
	public void SetTrailPFXActive( bool turnOn )
	{		
		if( turnOn )
		{
			// Play(true) and Stop(true, ...) also act on child particle systems; StopEmitting lets
			// wake particles that already exist fade out instead of vanishing.
			m_PFX_ShipWake.Play( true );
		}
		else
		{
			m_PFX_ShipWake.Stop( true, ParticleSystemStopBehavior.StopEmitting );
		}
	}
	
	public void SetExtraPFXActive( bool turnOn )
	{
		// The extra and death effect objects are optional, so an unassigned one is simply skipped.
		if( m_ExtraPFXHolder != null )
		{
			m_ExtraPFXHolder.SetActive( turnOn );
		}
	}
	
	public void SetDeathPFXActive( bool turnOn )
	{
		if( m_DeathPFX != null )
		{
			m_DeathPFX.SetActive( turnOn );
		}
	}
}
