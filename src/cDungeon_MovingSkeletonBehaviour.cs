/*
 * Skeleton enemy that walks the node path with a run animation and turns to face its movement. On
 * collision it stops to attack until the animator reaches the "Finished" state, then resets and
 * walks on.
 */
using UnityEngine;

public class cDungeon_MovingSkeletonBehaviour : cDungeon_MovingObjectBehaviour
{
	private Animator m_Animator;
	public float m_TurnSpeed = 10f;
	private cIngameSound m_InGameSound;
	private float m_fSpeedMultiplier;

	private void Awake()
	{
		// The default speed 2 gives a multiplier of 1, so animation and turning scale with
		// movement speed.
		m_fSpeedMultiplier = m_Speed / 2f;
		m_Animator = GetComponentInChildren<Animator>();
		m_Animator.speed = m_fSpeedMultiplier;
		m_InGameSound = GetComponent<cIngameSound>();
		// The skeleton only runs while a set manager exists.
		enabled = (cDungeon_SetManager.GetInstance() != null);
	}

	public override void OnEnable()
	{
		m_Animator.SetTrigger("run");
		base.OnEnable();
	}

	public override void Update()
	{
		if (m_bMoving)
		{
			base.Update();
			return;
		}
		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Finished"))
		{
			m_bMoving = true;
			m_Animator.SetTrigger("Reset");
			if (m_InGameSound != null)
			{
				m_InGameSound.PlaySound();
			}
		}
	}

	protected override void OnObjectMovement(Vector3 Movement)
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Movement), Time.deltaTime * m_TurnSpeed * m_fSpeedMultiplier);
	}

	public void OnCollision()
	{
		m_bMoving = false;
		m_Animator.SetTrigger("Attack");
		if (m_InGameSound != null)
		{
			m_InGameSound.Stop();
		}
	}
}
