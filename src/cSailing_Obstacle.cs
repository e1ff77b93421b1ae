/*
 * Base for reused sailing obstacles. Awake caches the animator, collider and destructible swapper
 * before subclass setup. Each enable after the first respawns the obstacle through OnSpawn and
 * arms its collider; the first enable only marks it initialised. Every frame the subclass updates,
 * and the obstacle deactivates itself once it falls behind the camera or goes beyond ±10 in local
 * X.
 */
using UnityEngine;

public abstract class cSailing_Obstacle : MonoBehaviour
{
	public cSailing_ObstacleManager.eObstacleType m_Type;
    public cSailing_SeaManager.eLane m_SpawnedLane = cSailing_SeaManager.eLane.MIDDLE;

    protected Animator m_Animator;
	protected Collider m_Collider;
	protected cSailing_DestructableVisability m_DestructableVisibility;

	protected bool m_Active;
	private bool m_bInitialised;
	protected int m_iTypeIndex = -1;
	protected float m_CameraZPosExtra = 14.0f;
	protected float m_XPosExtra = 10.0f;

    void Awake()
	{
		m_Animator = transform.GetComponentInChildren<Animator>(true);
		m_Collider = transform.GetComponent<Collider>();
		m_DestructableVisibility = transform.GetComponentInChildren<cSailing_DestructableVisability>(true);
		AdditionalAwake();
	}

	void OnEnable ()
	{
		if (m_DestructableVisibility != null)
		{
			m_DestructableVisibility.HideDestructables();
		}

		// The first enable happens at creation, so no spawn runs and m_Active stays false until
		// the object is re-enabled.
		if (!m_bInitialised)
		{
			m_bInitialised = true;
		}
		else
		{
			OnSpawn();
			SetActive(true);
		}
	}

	void Update ()
	{
		UpdateObstacle();
		CheckOffScreen();
	}

	void OnTriggerEnter(Collider other)
	{
		// Disarms after the first hit, so one spawn reacts to only one trigger.
		if (m_Active)
		{
			OnHitSomething(other);
			SetActive(false);
		}
	}

	void CheckOffScreen()
	{
		// E.g. with the camera at z 50 and an extra of 14, anything below z 36 is removed.
		if (transform.localPosition.z < cSailing_PlayerManager.GetInstance().GetCameraZPos() - m_CameraZPosExtra)
		{
			Deactivate();
		}
		if (transform.localPosition.x < -m_XPosExtra || transform.localPosition.x > m_XPosExtra)
		{
			Deactivate();
		}
	}

	public void ResurrectionDeactivation(float resurrectionPos)
	{
		// Removes any obstacle behind the given z.
		if (transform.localPosition.z < resurrectionPos)
		{
			Deactivate();
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public cSailing_ObstacleManager.eObstacleType GetType()
	{
		return m_Type;
	}

	//Abstract Functions.
	protected abstract void OnHitSomething(Collider other);
	protected abstract void OnSpawn();
	protected abstract void UpdateObstacle();
	protected abstract void AdditionalAwake();

	//Helper Functions.
	protected void ActivateTrigger(int triggerHash)
	{
		if (m_Animator)
		{
			m_Animator.SetTrigger(triggerHash);
		}
	}

	protected void ActivateTrigger(string trigger)
	{
		if (m_Animator)
		{
			m_Animator.SetTrigger(trigger);
		}
	}

	protected void SetActive(bool active)
	{
		m_Active = active;
		if (m_Collider)
		{
			m_Collider.enabled = active;
		}
	}

	public int GetTypeIndex()
	{
		return m_iTypeIndex;
	}

	public void SetTypeIndex(int index)
	{
		m_iTypeIndex = index;
	}
}
