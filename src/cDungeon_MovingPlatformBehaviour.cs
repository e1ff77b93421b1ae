/*
 * Moving platform that records its last frame's displacement and can predict where it will be a
 * given time ahead without changing its real journey.
 */
using UnityEngine;

public class cDungeon_MovingPlatformBehaviour : cDungeon_MovingObjectBehaviour
{
	private BoxCollider m_Collider;
	private Vector3 m_Movement;

	private void Awake()
	{
		m_Collider = GetComponentInChildren<BoxCollider>();
	}

	public BoxCollider GetCollider()
	{
		return m_Collider;
	}

	public bool IsMovingInDirection(Vector3 Direction)
	{
		// Uses Unity's approximate Vector3 equality; before any movement m_Movement is zero and
		// matches only a zero direction.
		return Direction.normalized == m_Movement.normalized;
	}

	public Vector3 GetWorldPosition(float deltaTime = 0f)
	{
		// Prediction runs on a copy of the leg so the real journey is untouched; zero or negative
		// time returns the current position.
		sJourneyLeg JourneyLeg = new sJourneyLeg(m_JourneyLeg);
		if (deltaTime <= 0f)
		{
			return transform.position;
		}
		Vector3 localPosition = CalculatePositionAfterTime(ref JourneyLeg, deltaTime);
		// Turns the predicted local position into world space by adding the node's
		// world-minus-local offset.
		Vector3 parentOffset = m_Nodes[JourneyLeg.m_CurrentNode].transform.position - m_Nodes[JourneyLeg.m_CurrentNode].transform.localPosition;
		return localPosition + parentOffset;
	}

	public Vector3 GetLocalPosition(float deltaTime = 0f)
	{
		sJourneyLeg JourneyLeg = new sJourneyLeg(m_JourneyLeg);
		if (deltaTime <= 0f)
		{
			return transform.localPosition;
		}
		return CalculatePositionAfterTime(ref JourneyLeg, deltaTime);
	}

	protected override void OnObjectMovement(Vector3 Movement)
	{
		m_Movement = Movement;
	}
}
