/*
 * Drives the player's boat through a state machine that is ticked every frame, moving it forward,
 * adding score and easing it between lanes with one queued input. Awake places the chosen ship
 * under m_Boat. Start finds the ship controller, parents the camera to this object and reads the
 * speed from the difficulty settings. SetState runs each state's entry actions once, such as
 * animations, sound and notifying the sailing manager, while UpdateState ticks the current state,
 * and timers carry DYING to DEATH and RESURRECTING back to SAILING. CollisionTriggered maps
 * physics layers to the finish or to an obstacle type, and HitObstacle records the cause of death
 * before entering DYING.
 */
using System;
using UnityEngine;

public class cSailing_PlayerManager : MonoBehaviour {

	public enum eState {
		IDLE,
		INTRO,
		SAILING,
		DYING,
		DEATH,
		RESURRECTING,
		FINISHED,
		TUTORIAL,
		TUTORIAL_2
	};

	public enum eDirection {
		LEFT,
		RIGHT,
		NONE
	};

	private static cSailing_PlayerManager m_Instance;

	[HideInInspector]
	public eState m_State;
	public GameObject m_Boat;
	private cSailing_ShipController m_ShipController;

	/// <summary>
	/// Holds one pending lane input, applied by UpdateSailing once the boat settles in a lane.
	/// </summary>
	eDirection m_LaneChangeQueue = eDirection.NONE;

	/// <summary>
	/// m_CurrentLane is the lane the boat has settled in, and m_TargetLane differs from it only
	/// while a lane change is under way.
	/// </summary>
	public cSailing_SeaManager.eLane m_CurrentLane = cSailing_SeaManager.eLane.MIDDLE;
	public cSailing_SeaManager.eLane m_TargetLane = cSailing_SeaManager.eLane.MIDDLE;

	[HideInInspector]
	public float m_fDistanceBetweenLanes = 1.875f;
	/// <summary>
	/// Score added per unit of forward distance in UpdateSailing.
	/// </summary>
	public float m_fPointsUnitDistance = 0.22222222f;

	private float m_fMovementSpeed = 2.0f;
	private float m_fLaneChangeSpeed = 6.0f;

	public AnimationCurve m_LaneChangeCurve;

	Camera m_Camera;

	/// <summary>
	/// When true, the lane change under way is being undone and m_fLaneChangeTimer runs back toward
	/// 0.
	/// </summary>
	private bool m_bLaneReverseMove;

	/// <summary>
	/// X offsets of the ship under this object; during a move the target is one lane width from the
	/// current offset.
	/// </summary>
	private float m_CurrentPositionX;
	private float m_TargetPositionX;
	/// <summary>
	/// Total forward distance, which the obstacle manager compares against to spawn rows.
	/// </summary>
	public float m_fCurrentDistance;

	private float m_fLaneChangeTimer = 0.0f; // this is between 0 - 1
	private float m_fDeathTimer;
	private float m_fResurrectingTimer;

	void Awake()
	{
		if (m_Instance != null)
		{
			DestroyImmediate(this.gameObject);
			return;
		}
		else
		{
			m_Instance = this;
		}

		// Needs the master manager and its ship manager to exist when Awake runs.
		GameObject goShip = Instantiate(cMasterManager.GetInstance().m_ShipManager.GetShipPrefab());
		goShip.transform.SetParent(m_Boat.transform);
		goShip.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public static cSailing_PlayerManager GetInstance()
	{
		return m_Instance;
	}

	void Start()
	{
		// Most entry actions in SetState use m_ShipController without a null check, so states
		// other than IDLE need Start to have run first.
		m_ShipController	= gameObject.GetComponentInChildren<cSailing_ShipController>(true);

		SetCameraUp();

		m_fMovementSpeed = cMasterManager.GetInstance().m_DifficultyManager.GetSailingPlayerSpeed();

		m_ShipController.m_SailingShip.HideDestructables();
	}

	void OnDisable()
	{
	}

	// Update is called once per frame
	void Update()
	{
		UpdateState();
	}

	public void SetCameraUp()
	{
		m_Camera = cSailing_CameraManager.GetInstance().m_Camera;

		m_Camera.transform.SetParent(transform);

		m_Camera.orthographic = true;

		// A negative near plane with an orthographic camera also draws geometry behind the
		// camera's position.
		m_Camera.nearClipPlane = -50.0f;

		// The camera is parented to this object, so it moves forward with the boat.
		m_Camera.transform.localPosition = new Vector3(1.75f, 7.5f, -3.95f);
		m_Camera.transform.localEulerAngles = new Vector3(40.0f, 345.0f, 0.0f);

	}

	public float GetCameraZPos()
	{
		return m_Camera.transform.position.z;
	}

	public void SetState(eState state)
	{
		m_State = state;

		if (m_ShipController != null)
		{
			// Trail particles are on only while in SAILING.
			m_ShipController.m_SailingShip.SetTrailPFXActive(state == eState.SAILING);
		}

		switch (m_State)
		{
			case eState.IDLE:
				{
					break;
				}
			case eState.SAILING:
				{
					m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.MOVE);
					cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.MOVE_SHIP_FORWARD, null, true);

					break;
				}
			case eState.DYING:
				{
					// DYING lasts 2 seconds before UpdateState moves to DEATH.
					m_fDeathTimer = 2.0f;
					cSailing_Manager.GetInstance().SetState(cSailing_Manager.eState.STATE_DYING);

					cAudioManager.GetInstance().StopSound(cAudioManager.eSound.MOVE_SHIP_FORWARD);
					break;
				}
			case eState.DEATH:
				{
					cSailing_Manager.GetInstance().SetState(cSailing_Manager.eState.STATE_DIED);

					break;
				}
			case eState.RESURRECTING:
				{
					m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.RESET);
					// Resurrecting snaps the boat to the middle lane at X 0 and drops any pending
					// or reversing move before the 1-second timer runs out.
					m_CurrentPositionX = 0.0f;
					m_TargetPositionX = 0.0f;

					m_LaneChangeQueue = eDirection.NONE;
					m_bLaneReverseMove = false;

					m_CurrentLane = cSailing_SeaManager.eLane.MIDDLE;
					m_TargetLane = cSailing_SeaManager.eLane.MIDDLE;

					m_ShipController.gameObject.transform.localPosition = new Vector3(m_CurrentPositionX, 0.0f, 0.0f);
					m_fResurrectingTimer = 1.0f;
					break;
				}
			case eState.FINISHED:
				{
					m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.STOP);
					cAudioManager.GetInstance().StopSound(cAudioManager.eSound.MOVE_SHIP_FORWARD);
					break;
				}
		}
	}

	public void UpdateState()
	{
		switch (m_State)
		{
			case eState.IDLE:
				{
					break;
				}
			case eState.SAILING:
				{
					UpdateSailing();
					break;
				}
			case eState.DYING:
				{
					// The timer is set on entering the state, and crossing zero triggers the
					// transition exactly once.
					if (m_fDeathTimer > 0.0f)
					{
						m_fDeathTimer -= Time.deltaTime;

						if (m_fDeathTimer <= 0.0f)
						{
							SetState(eState.DEATH);
						}
					}
					break;
				}
			case eState.RESURRECTING:
				{
					if (m_fResurrectingTimer > 0.0f)
					{
						m_fResurrectingTimer -= Time.deltaTime;
						if (m_fResurrectingTimer <= 0.0f)
						{
							m_fResurrectingTimer = 0.0f;
							SetState(eState.SAILING);
							// The sailing manager is also put back in STATE_SAILING, which
							// CollisionTriggered requires before it handles any hit.
							cSailing_Manager.GetInstance().SetState(cSailing_Manager.eState.STATE_SAILING);
						}
					}
					break;
				}
		}
	}

	void UpdateSailing()
	{
		float deltaTime = Time.deltaTime;

		float changeLaneMoveX = 0.0f;

		if (m_CurrentLane != m_TargetLane)
		{
			if (m_bLaneReverseMove)
			{
				// The timer moves at m_fLaneChangeSpeed per second, so a full move takes 1/6
				// second at the default 6.
				m_fLaneChangeTimer = Mathf.Max(0.0f, m_fLaneChangeTimer - (deltaTime * m_fLaneChangeSpeed));
			}
			else
			{
				m_fLaneChangeTimer = Mathf.Min(1.0f, m_fLaneChangeTimer + (deltaTime * m_fLaneChangeSpeed));
			}

			// The curve value times the lane width is signed toward the target; if the curve gives
			// 0.5 at timer 0.5, the ship sits 0.9375 toward the target lane.
			changeLaneMoveX = m_LaneChangeCurve.Evaluate(m_fLaneChangeTimer) * m_fDistanceBetweenLanes * ((m_TargetLane > m_CurrentLane) ? 1.0f : -1.0f);

			// The exact comparisons hold because Min and Max clamp the timer to exactly 1 or 0.
			if (m_bLaneReverseMove == false && m_fLaneChangeTimer == 1.0f)
			{
				m_CurrentLane = m_TargetLane;
				m_CurrentPositionX = m_TargetPositionX;
				changeLaneMoveX = 0.0f;
			}
			else if (m_bLaneReverseMove && m_fLaneChangeTimer == 0.0f)
			{
				// The reversal has finished, so the target is reset to the lane the boat started
				// from.
				m_bLaneReverseMove = false;
				m_TargetLane = m_CurrentLane;
				m_TargetPositionX = m_CurrentPositionX;
				changeLaneMoveX = 0.0f;
			}
		}

		Vector3 pos = transform.position;
		// At speed 2 and a 0.02-second frame, Z and the distance both rise by 0.04, and the score
		// rises by 0.04 times m_fPointsUnitDistance.
		float moveValue = m_fMovementSpeed * deltaTime;
		pos.z += moveValue;
		m_fCurrentDistance += moveValue;

		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, moveValue * m_fPointsUnitDistance);

		transform.position = pos;

		m_ShipController.gameObject.transform.localPosition = new Vector3(m_CurrentPositionX + changeLaneMoveX, 0.0f, 0.0f);

		if (m_CurrentLane == m_TargetLane)
		{
			// A queued input is applied only once the boat has settled in a lane.
			if (m_LaneChangeQueue != eDirection.NONE)
			{
				ChangeLane(m_LaneChangeQueue, true);
				m_LaneChangeQueue = eDirection.NONE;
			}
		}
	}

	public void ChangeLane(eDirection direction, bool bQueuedMove = false)
	{
		// While the sailing tutorial is active, only an input given in TUTORIAL state is accepted;
		// it advances the tutorial and starts sailing, and every other input is ignored.
		if (cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING))
		{
			if (m_State == eState.TUTORIAL)
			{
				cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING);
				SetState(eState.SAILING);
			}
			else
			{
				return;
			}
		}

		if (m_State != eState.SAILING)
		{
			return;
		}


		cSailing_SeaManager.eLane newLane = m_CurrentLane;

		bool bChange = false;

		if (direction == eDirection.RIGHT)
		{
			if (m_CurrentLane != cSailing_SeaManager.eLane.RIGHT_EDGE)
			{
				bChange = true;
				// Lanes are stepped by enum value, +1 for right and -1 for left.
				newLane = m_CurrentLane + 1;
				m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.RIGHT);
			}
		}
		else if (direction == eDirection.LEFT)
		{
			if (m_CurrentLane != cSailing_SeaManager.eLane.LEFT_EDGE)
			{
				bChange = true;
				newLane = m_CurrentLane - 1;
				m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.LEFT);
			}
		}

		// At an edge lane with no move under way nothing changes. The anim and sound are skipped and
		// the queue is left as it was; a move away from the edge can still be reversed below.
		if (newLane == m_CurrentLane && m_CurrentLane == m_TargetLane)
		{
			return;
		}

		if (bChange)
		{
			// Random.Range with ints excludes the upper bound, so each sideways sound has an even
			// chance.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.MOVE_SHIP_SIDEWAYS, null, true);
			}
			else
			{
				cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.MOVE_SHIP_SIDEWAYS_2, null, true);
			}
		}

		// While a move is under way and not reversing, an input in the same direction is queued,
		// and any other input starts a reversal. During a reversal every input is queued.
		bool bRightChange = m_TargetLane > m_CurrentLane;
		bool bLeftChange = m_TargetLane < m_CurrentLane;

		// For example, while moving right, pressing left starts the reversal, and pressing left
		// again queues LEFT to run after the boat is back in its starting lane.
		if (bRightChange && (direction == eDirection.RIGHT || m_bLaneReverseMove))
		{
			m_LaneChangeQueue = direction;
		}
		else if (bLeftChange && (direction == eDirection.LEFT || m_bLaneReverseMove))
		{
			m_LaneChangeQueue = direction;
		}
		else
		{
			if (m_CurrentLane == m_TargetLane)
			{
				m_fLaneChangeTimer = 0.0f;
				m_TargetLane = newLane;

				if (direction == eDirection.RIGHT)
				{
					// The target moves one lane width from the current offset, because target and
					// current are equal here.
					m_TargetPositionX += m_fDistanceBetweenLanes;
				}
				else
				{
					m_TargetPositionX -= m_fDistanceBetweenLanes;
				}

				m_LaneChangeQueue = eDirection.NONE;
			}
			else
			{
				// Reached only while a move is under way and not reversing, so this starts the
				// reversal.
				m_bLaneReverseMove = !m_bLaneReverseMove;
				m_LaneChangeQueue = eDirection.NONE;
			}
		}
	}

	public void CollisionTriggered(Collider other)
	{
		// Hits are ignored unless the sailing manager is in STATE_SAILING, for example while dying
		// or resurrecting.
		if (cSailing_Manager.GetInstance().GetCurrentState() == cSailing_Manager.eState.STATE_SAILING)
		{
			// Layer 21 finishes the run and the other listed layers map to obstacle types; layer
			// 26 and any unlisted layer do nothing.
			switch (other.gameObject.layer)
			{
				case 21:
					{
						SetState(eState.FINISHED);
						cSailing_Manager.GetInstance().SetState(cSailing_Manager.eState.STATE_REACHED_END);
						break;
					}
				case 19:
					{
						HitObstacle(cSailing_ObstacleManager.eObstacleType.DEBRIS);
						break;
					}
				case 22:
					{
						HitObstacle(cSailing_ObstacleManager.eObstacleType.CANNONBALL);
						break;
					}
				case 23:
					{
						HitObstacle(cSailing_ObstacleManager.eObstacleType.KRAKEN);
						break;
					}
				case 24:
					{
						HitObstacle(cSailing_ObstacleManager.eObstacleType.VERTICAL_SHIP);
						break;
					}
				case 25:
					{
						HitObstacle(cSailing_ObstacleManager.eObstacleType.ROCK);
						break;
					}
				case 26:
					{

						break;
					}
			}
		}
	}

	void HitObstacle(cSailing_ObstacleManager.eObstacleType obstacleType)
	{
		// A type with no case keeps the ROCK values. The index picks the destroy animation, and
		// ROCK and DEBRIS share index 1.
		cSaveDataComponent_Stats.eStats causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_ROCK;
		int shipAnimationIndex = 0;

		switch (obstacleType)
		{
			case cSailing_ObstacleManager.eObstacleType.ROCK:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_ROCK;
					shipAnimationIndex = 1;

					break;
				}
			case cSailing_ObstacleManager.eObstacleType.CANNONBALL:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_CANNON;
					shipAnimationIndex = 2;
					break;
				}
			case cSailing_ObstacleManager.eObstacleType.KRAKEN:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_KRAKEN;
					shipAnimationIndex = 0;
					break;
				}
			case cSailing_ObstacleManager.eObstacleType.VERTICAL_SHIP:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_VERTICAL_SHIP;
					shipAnimationIndex = 4;
					break;
				}
			case cSailing_ObstacleManager.eObstacleType.HORIZONTAL_SHIP:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_HORIZONTAL_SHIP;
					shipAnimationIndex = 3;
					break;
				}
			case cSailing_ObstacleManager.eObstacleType.DEBRIS:
				{
					causeOfDeath = cSaveDataComponent_Stats.eStats.SAILING_DEATH_DEBRIS;
					shipAnimationIndex = 1;
					break;
				}
		}

		// The enum name is logged as the death type.
		cAnalyticsManager.GetInstance().LogDeathType(causeOfDeath.ToString());

		m_ShipController.TriggerAnim(cSailing_ShipController.eAnimTriggers.DESTROY, shipAnimationIndex);

		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(causeOfDeath, 1);

		// Entering DYING starts the 2-second timer and tells the sailing manager that the boat is
		// dying.
		SetState(eState.DYING);
		iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
	}

	public float GetZPosition()
	{
		return transform.position.z;
	}

	public float GetMovementSpeed()
	{
		// Holds the difficulty speed once Start has run, and 2 before that.
		return m_fMovementSpeed;
	}
}
