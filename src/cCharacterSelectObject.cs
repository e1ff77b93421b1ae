using UnityEngine;
using System.Collections.Generic;

public class cCharacterSelectObject : MonoBehaviour
{
	public string	m_UnlockedTrigger;					// The animation trigger for when this character should play its look around/wave idle.
	public string	m_LockedTrigger;					// The animation trigger for when this character should appear in shadow & facing away from the player.
	public string	m_CelebrateTrigger;					// The animation trigger for when this should play a celebration.
	public string[] m_FidgetTriggers;					// The possible animation triggers that can occur while idle.
	/// <summary>
	/// Minimum (x) and maximum (y) seconds between fidgets, passed straight to Random.Range.
	/// </summary>
	public Vector2	m_FidgetAnimInterval;

	private cDungeon_Player			m_Player;
	private Animator				m_Animator;			// Cached reference to the animator.
	private Renderer[]				m_Renderers;		// Cached reference to the renderers.
	private List<Material>			m_UnlockedMaterials	= new List<Material>();	// The original materials so we can restore them after being locked.
	private List<Material>			m_LockedMaterials	= new List<Material>();	// The material to display when the character is locked.

	private bool					m_bLocked;			// Whether this character is still locked.

	/// <summary>
	/// Counts down in seconds; a new random wait from m_FidgetAnimInterval is drawn each time it
	/// reaches zero.
	/// </summary>
	private float					m_fFidgetTimer;
	private bool					m_bShouldFidget		= true;

	private void Awake()
	{
		m_Player	= GetComponentInParent<cDungeon_Player>();
		m_Animator	= GetComponentInParent<Animator>();
		// Includes inactive children, so renderers switched off now still get locked materials.
		// Requires an Animator on this object or a parent.
		m_Renderers	= m_Animator.GetComponentsInChildren<Renderer>(true);

		// Store off unlocked materials and create locked materials
		if (m_Renderers != null)
		{
			for(int i = 0; i < m_Renderers.Length; i++)
			{
				m_UnlockedMaterials.Add(m_Renderers[i].sharedMaterial);
				// Index i of both lists matches index i of m_Renderers; SetLocked relies on this
				// pairing.
				m_LockedMaterials.Add( cMasterManager.GetInstance().m_CharacterManager.GetLockedMaterial(m_UnlockedMaterials[i]) );
			}
		}
	}

	private void OnEnable()
	{
		if(cMasterManager.GetInstance().m_GameManager.m_State == cGameManager.eState.CHARACTER_SELECT_DISPLAY)
		{
			SetIdle();
			m_fFidgetTimer = UnityEngine.Random.Range(m_FidgetAnimInterval.x, m_FidgetAnimInterval.y);

			if(m_Player != null)
			{
				m_Player.CreateSpade();
				m_Player.SetSpadeLayer("UI");
			}
		}
	}

	private void Update()
	{
		// Fidgets run only while unlocked, on the character-select display, and when at least one
		// trigger is set.
		if(m_bShouldFidget && cMasterManager.GetInstance().m_GameManager.m_State == cGameManager.eState.CHARACTER_SELECT_DISPLAY && !m_bLocked && m_FidgetTriggers.Length > 0)
		{
			m_fFidgetTimer -= Time.deltaTime;

			if(m_fFidgetTimer <= 0.0f)
			{
				// The held tool is hidden before any animation trigger fires.
				HideSpade();

				string trigger = m_FidgetTriggers[UnityEngine.Random.Range(0, m_FidgetTriggers.Length)];
				m_Animator.SetTrigger(trigger);
				
				m_fFidgetTimer = UnityEngine.Random.Range(m_FidgetAnimInterval.x, m_FidgetAnimInterval.y);
			}
		}
	}

	/// <summary>
	/// Sets whether this character should be locked or not.
	/// </summary>
	/// <param name="bLocked">If set to <c>true</c> b locked.</param>
	/// <param name="bCelebrate">If set to <c>true</c> b celebrate.</param>
	public void SetLocked(bool bLocked, bool bCelebrate)
	{
		if(m_Renderers != null)
		{
			for(int i = 0; i < m_Renderers.Length; i++)
			{
				// Swapping sharedMaterial replaces the assets without creating per-renderer
				// material instances.
				if(bLocked) { m_Renderers[i].sharedMaterial = m_LockedMaterials[i]; }
				else { m_Renderers[i].sharedMaterial = m_UnlockedMaterials[i]; }
			}
		}

		// A celebration replaces the idle trigger so the two don't both fire in the same frame.
		bool bSetIdle = true;
		if(m_bLocked != bLocked)
		{
			if(m_Animator != null &&
			   !bLocked)
			{
				// Celebration only fires on a locked-to-unlocked change; an empty trigger name
				// skips it.
				if(bCelebrate && m_CelebrateTrigger.Length > 0)
				{
					HideSpade();
					m_Animator.SetTrigger(m_CelebrateTrigger);
					bSetIdle = false;
				}
			}
			
			// Updated after the celebration check, which compares against the previous state.
			m_bLocked = bLocked;
		}

		if(bSetIdle)
		{
			SetIdle();
		}
	}

	private void SetIdle()
	{
		if(m_Animator != null)
		{
			// An empty trigger name leaves the animator unchanged and the tool visible.
			if(m_bLocked)
			{
				if(m_LockedTrigger.Length > 0)
				{
					HideSpade();
					m_Animator.SetTrigger(m_LockedTrigger);
				}
			}
			else if(m_UnlockedTrigger.Length > 0)
			{
				HideSpade();
				m_Animator.SetTrigger(m_UnlockedTrigger);
			}
		}
	}

	public void SetShouldFidget(bool bShouldFidget)
	{
		m_bShouldFidget = bShouldFidget;
	}

	private void HideSpade()
	{
		if(m_Player != null)
		{
			m_Player.HideSpade();
		}
	}
}
