/*
 * Moves an object along a chain of node transforms at a fixed speed once an optional delay has
 * passed. OnEnable snaps it to the first node and builds the first leg. Update then advances it by
 * frame time through CalculatePositionAfterTime, which rolls into new legs through
 * CalculateNextJourneyLeg, and the next node there depends on the movement type. Subclasses get
 * each frame's displacement through OnObjectMovement.
 */
using System.Collections.Generic;
using UnityEngine;

public class cDungeon_MovingObjectBehaviour : MonoBehaviour
{
	public enum eMovementType
	{
		MOVEMENT_TYPE_LOOP = 0,
		MOVEMENT_TYPE_BOUNCE = 1,
		MOVEMENT_TYPE_RESET = 2
	}

	protected struct sJourneyLeg
	{
		public int m_CurrentNode;
		public int m_NextNode;
		public float m_fTravelTime;
		public float m_fTravellingForTime;
		public bool m_bReturning;

		public sJourneyLeg(sJourneyLeg JourneyLeg)
		{
			m_CurrentNode = JourneyLeg.m_CurrentNode;
			m_NextNode = JourneyLeg.m_NextNode;
			m_fTravelTime = JourneyLeg.m_fTravelTime;
			m_fTravellingForTime = JourneyLeg.m_fTravellingForTime;
			m_bReturning = JourneyLeg.m_bReturning;
		}
	}

	public List<GameObject> m_Nodes = new List<GameObject>();
	public float m_Speed = 2f;
	public eMovementType m_MovementType;
	public float m_HeightOffset;
	public float m_InitialDelay;
	protected sJourneyLeg m_JourneyLeg = default(sJourneyLeg);
	protected bool m_bMoving = true;
	private float m_fTimer;
	private bool m_bResetting;

	public virtual void OnEnable()
	{
		m_fTimer = 0f;
		m_bMoving = true;
		if (m_Nodes.Count > 1)
		{
			transform.localPosition = new Vector3(m_Nodes[0].transform.localPosition.x, m_Nodes[0].transform.localPosition.y + m_HeightOffset, m_Nodes[0].transform.localPosition.z);
			// A default leg has m_NextNode 0, so the call below makes node 0 current and node 1
			// next.
			m_JourneyLeg = default(sJourneyLeg);
			CalculateNextJourneyLeg(ref m_JourneyLeg);
		}
	}

	public virtual void Update()
	{
		if (Time.timeScale > 0f && m_bMoving)
		{
			// The timer stops at m_InitialDelay and then passes the check below every frame; a
			// delay of 0 starts movement at once.
			m_fTimer = Mathf.Clamp(m_fTimer + Time.deltaTime, 0f, m_InitialDelay);
			if (m_fTimer < m_InitialDelay || m_Nodes.Count <= 1)
			{
				return;
			}
			Vector3 localPosition = transform.localPosition;
			Vector3 newPosition = CalculatePositionAfterTime(ref m_JourneyLeg, Time.deltaTime);
			newPosition.y += m_HeightOffset;
			transform.localPosition = newPosition;
			if (!m_bResetting)
			{
				OnObjectMovement(newPosition - localPosition);
			}
			m_bResetting = false;
		}
	}

	protected void CalculateNextJourneyLeg(ref sJourneyLeg JourneyLeg, float fTravelledForTime = 0f)
	{
		JourneyLeg.m_CurrentNode = JourneyLeg.m_NextNode;
		// Reaching the last node turns the walk around and reaching node 0 turns it forward;
		// between them the direction carries over.
		if (JourneyLeg.m_CurrentNode == m_Nodes.Count - 1)
		{
			JourneyLeg.m_bReturning = true;
		}
		else if (JourneyLeg.m_CurrentNode == 0)
		{
			JourneyLeg.m_bReturning = false;
		}
		if (JourneyLeg.m_bReturning)
		{
			if (m_MovementType == eMovementType.MOVEMENT_TYPE_BOUNCE)
			{
				JourneyLeg.m_NextNode = JourneyLeg.m_CurrentNode - 1;
			}
			else if (m_MovementType == eMovementType.MOVEMENT_TYPE_LOOP)
			{
				// From the last node the next leg goes straight back to node 0, e.g. with 4 nodes
				// 3 to 0, then 0 to 1.
				JourneyLeg.m_bReturning = false;
				JourneyLeg.m_NextNode = 0;
			}
			else if (m_MovementType == eMovementType.MOVEMENT_TYPE_RESET)
			{
				// This jumps to node 0 and sets up leg 0 to 1; Update sees the flag and skips the
				// movement callback for that frame, so the jump is not reported as movement.
				m_bResetting = true;
				JourneyLeg.m_bReturning = false;
				JourneyLeg.m_CurrentNode = 0;
				JourneyLeg.m_NextNode = 1;
			}
		}
		else
		{
			JourneyLeg.m_NextNode = JourneyLeg.m_CurrentNode + 1;
		}
		Vector3 legVector = m_Nodes[JourneyLeg.m_NextNode].transform.localPosition - m_Nodes[JourneyLeg.m_CurrentNode].transform.localPosition;
		// e.g. nodes 4 units apart at speed 2 give a 2 second leg.
		JourneyLeg.m_fTravelTime = legVector.magnitude / m_Speed;
		JourneyLeg.m_fTravellingForTime = fTravelledForTime;
	}

	protected Vector3 CalculatePositionAfterTime(ref sJourneyLeg JourneyLeg, float deltaTime)
	{
		bool bSameLeg = true;
		// Overshoot rolls into the next leg: with 0.5 s left and a 0.8 s step, 0.3 s becomes time
		// on the new leg, and the loop repeats if that still exceeds the new leg.
		while (JourneyLeg.m_fTravellingForTime + deltaTime > JourneyLeg.m_fTravelTime)
		{
			deltaTime -= JourneyLeg.m_fTravelTime - JourneyLeg.m_fTravellingForTime;
			CalculateNextJourneyLeg(ref JourneyLeg, deltaTime);
			// The leftover now stands as time spent on the new leg, so none of it is left to add.
			deltaTime = 0f;
			bSameLeg = false;
		}
		if (bSameLeg)
		{
			JourneyLeg.m_fTravellingForTime += deltaTime;
		}
		return GetJourneyLegsCurrentPosition(ref JourneyLeg);
	}

	protected Vector3 GetJourneyLegsCurrentPosition(ref sJourneyLeg JourneyLeg)
	{
		// Linear interpolation between the leg's nodes, progress being the fraction of travel time
		// spent.
		float fProgress = JourneyLeg.m_fTravellingForTime / JourneyLeg.m_fTravelTime;
		return m_Nodes[JourneyLeg.m_CurrentNode].transform.localPosition + (m_Nodes[JourneyLeg.m_NextNode].transform.localPosition - m_Nodes[JourneyLeg.m_CurrentNode].transform.localPosition) * fProgress;
	}

	protected virtual void OnObjectMovement(Vector3 Movement)
	{
	}

	public bool IsMoving()
	{
		return m_bMoving;
	}

	public void SetMoving(bool bMoving)
	{
		m_bMoving = bMoving;
	}
}
