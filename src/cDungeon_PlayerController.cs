/*
 * Drives the hero as it hops across a tiled dungeon. Tap and swipe callbacks move a small state
 * machine from idle to pressed to moving. Each LateUpdate first advances four behaviours, then
 * sums their outputs into the transform's position, scale and rotation. Before a hop, the target
 * set and best tile are looked up one move ahead; when the movement behaviour reports done, that
 * target becomes the current tile and the landing decides between surviving and Kill. Murder is a
 * two-call death (spawn the murderer, then finish on contact), while Restart and Continue reset
 * the shared state between runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDungeon_PlayerController : cDungeon_Input
{
	/// <summary>
	/// STATE_DOWN means a tap is held and the press squash is playing. STATE_ABOUT_TO_DIE is
	/// entered only by the first Murder call, and IsAlive counts it as not alive.
	/// </summary>
	private enum eState
	{
		STATE_IDLE = 0,
		STATE_DOWN = 1,
		STATE_MOVING = 2,
		STATE_ABOUT_TO_DIE = 3,
		STATE_DEAD = 4,
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a second controller's Awake would overwrite it.
	/// </summary>
	private static cDungeon_PlayerController ms_Instance;

	public AnimationCurve m_Height;
	public AnimationCurve m_Movement;
	public AnimationCurve m_Scale;
	public AnimationCurve m_Rotation;
	public GameObject m_AztecMurdererTemplate;
	public GameObject m_DeckMurdererTemplate;
	public GameObject m_IslandMurdererTemplate;
	public GameObject m_PlayerHolder;

	/// <summary>
	/// Upper bound on forward taps OnTapDown will queue while a hop is busy; 0 means no taps are
	/// queued.
	/// </summary>
	public int m_QueueTaps;

	/// <summary>
	/// x and y are the minimum and maximum seconds between random intro animations.
	/// </summary>
	public Vector2 m_IntroAnimInterval;

	public GameObject m_ResurrectionEffect;
	public GameObject m_TryAgainHolder;

	/// <summary>
	/// Compared with a 0..1 roll using &lt;=, so 1 always plays the hazard voice line.
	/// </summary>
	public float m_VeryHardHazardVOChance;

	[Range(0.0f, 1.0f)]
	public float m_VODeathChance;

	private cDungeon_Player m_Player;

	/// <summary>
	/// Position and rotation are summed and scale multiplied over every entry, so the order of
	/// entries does not change the resulting transform.
	/// </summary>
	private List<cDungeon_PlayerBehaviour> m_Behaviours = new List<cDungeon_PlayerBehaviour>();

	private eState m_State;

	/// <summary>
	/// Last chosen hop direction: backwards after Restart, forwards after Continue, and reused by
	/// OnTapUp when forward is not allowed.
	/// </summary>
	private eDirection m_Direction = eDirection.DIRECTION_BACKWARDS;
	/// <summary>
	/// First-in, first-out list of pending hops; StartQueuedMovement consumes the front entry.
	/// </summary>
	private List<eDirection> m_QueuedDirections = new List<eDirection>();

	private cDungeon_Set m_CurrentSet;
	private cDungeon_Set m_NextSet;
	/// <summary>
	/// Slot 0 is the tile under the hero, slot 1 the target of the hop being set up or in progress;
	/// null in either slot means no tile, which counts as death on landing.
	/// </summary>
	private cDungeon_Tile[] m_CurrentTiles = new cDungeon_Tile[2];

	private string m_SetName;

	private GameObject m_Murderer;
	private cDungeon_DroppingHazardBehaviour m_MurderingBehaviour;

	/// <summary>
	/// Tells Murder whether this is its first call (spawn the murderer) or its second (finish the
	/// death).
	/// </summary>
	private bool m_bStartedMurder;

	private bool m_bIsScoring = true;

	/// <summary>
	/// Accumulated z travel used as the score; backward hops subtract from it and Continue adds the
	/// respawn offset.
	/// </summary>
	private float m_fDistanceMoved;

	/// <summary>
	/// Set when a swipe arrives during a press, so OnTapUp does not overwrite the swiped direction
	/// with forwards.
	/// </summary>
	private bool m_bSwiped;

	private GameObject m_AttachToObject;
	/// <summary>
	/// World position of the attached object at attach time; ApplyMovement adds how far the object
	/// has moved since.
	/// </summary>
	private Vector3 m_AttachToObjectOffset;

	private bool m_bForceDirection = false;
	private eDirection m_ForcedDirection;

	private float m_fIntroTimer;

	public static cDungeon_PlayerController GetInstance()
	{
		return ms_Instance;
	}

	public override void Awake()
	{
		base.Awake();

		ms_Instance = this;

		AddBehaviour(new cDungeon_PlayerBehaviourPress(m_Scale));
		AddBehaviour(new cDungeon_PlayerBehaviourTurn(m_Rotation));
		// Jump and Movement receive the spawn position as their base; the other two only shape
		// scale and rotation.
		AddBehaviour(new cDungeon_PlayerBehaviourJump(m_Height, transform.position));
		AddBehaviour(new cDungeon_PlayerBehaviourMovement(m_Movement, transform.position));

		m_State = eState.STATE_IDLE;

		for(int i = 0; i < m_CurrentTiles.Length; i++)
		{
			m_CurrentTiles[i] = null;
		}

		// Picks the murderer prefab that matches the environment chosen by the game manager.
		switch(cMasterManager.GetInstance().m_GameManager.m_DungeonEnvironment)
		{
			case eDungeonEnvironments.AZTEC:


				m_Murderer = Instantiate(m_AztecMurdererTemplate);
				break;
			case eDungeonEnvironments.ISLAND:
				m_Murderer = Instantiate(m_IslandMurdererTemplate);
				break;
			case eDungeonEnvironments.DECK:
				m_Murderer = Instantiate(m_DeckMurdererTemplate);
				break;
		}


		// Ends with the murderer at the scene root so it does not follow the hero, and inactive
		// until Murder turns it on.
		m_Murderer.transform.SetParent(gameObject.transform, false);
		m_Murderer.transform.SetParent(null, false);
		m_Murderer.SetActive(false);
		m_MurderingBehaviour = m_Murderer.GetComponent<cDungeon_DroppingHazardBehaviour>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		ms_Instance = null;
	}

	public void Restart()
	{
		// A fresh copy of the equipped character is spawned; SetPlayer destroys the previous,
		// different player object.
		GameObject playerObject = Instantiate(cMasterManager.GetInstance().m_CharacterManager.m_EquippedCharacter.m_CharacterPrefab);

		if(playerObject != null)
		{
			SetPlayer(playerObject);
		}

		// Behaviours are reset before the Apply calls so the transform snaps back to the start
		// pose.
		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			m_Behaviours[i].Restart();
		}

		m_State = eState.STATE_IDLE;

		m_Direction = eDirection.DIRECTION_BACKWARDS;
		m_fDistanceMoved = 0.0f;

		m_QueuedDirections.Clear();

		m_AttachToObject = null;

		m_Murderer.SetActive(false);
		m_bStartedMurder = false;

		m_bForceDirection = false;

		// false keeps the snap back to the start from being counted as distance and altering the
		// score.
		ApplyMovement(false);
		ApplyScale();
		ApplyRotation();
		// Looks up the set and tile under the reset position, and clears any next set and target
		// tile.
		CalculateCurrentSetAndTile();

		m_fIntroTimer = Random.Range(m_IntroAnimInterval.x, m_IntroAnimInterval.y);
		m_Player.PlayAnim("intro_idle");

		m_ResurrectionEffect.SetActive(false);
		m_TryAgainHolder.SetActive(false);
	}

	public void Continue()
	{
		// The existing player object is kept; SetPlayer re-parents and resets it without
		// destroying it.
		if(m_Player != null)
		{
			SetPlayer(m_Player.gameObject);
		}

		// Runs before the behaviours' Continue calls because it fills m_CurrentTiles[0], which
		// they receive.
		m_fDistanceMoved += CalculateContinueSetAndTile();

		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			m_Behaviours[i].Continue(m_CurrentTiles[0]);
		}

		m_State = eState.STATE_IDLE;

		m_Direction = eDirection.DIRECTION_FORWARDS;

		m_QueuedDirections.Clear();

		m_AttachToObject = null;

		m_Murderer.SetActive(false);
		m_bStartedMurder = false;

		m_bForceDirection = false;

		ApplyMovement(false);
		ApplyScale();
		ApplyRotation();

		// Switching off then on restarts the effect even if it was still active.
		m_ResurrectionEffect.SetActive(false);
		m_ResurrectionEffect.SetActive(true);

		if(cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON))
		{
			m_TryAgainHolder.SetActive(true);
		}

		m_CurrentSet.OnContinue();

		cDungeon_SetManager.GetInstance().UpdateSetVisibility(transform.position);

		cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.PLAYER_RESURRECTION, null);
	}

	/// <summary>
	/// Lets the respawn tile react as if it had just been landed on; callers run this separately
	/// from Continue.
	/// </summary>
	public void OnContinue()
	{
		if(m_CurrentTiles[0] != null)
		{
			m_CurrentTiles[0].OnPlayerLand();
		}
	}

	/// <summary>
	/// Only during the dungeon intro: whenever the timer runs out, one of three idle animations
	/// plays, because the integer Random.Range(0, 3) yields 0, 1 or 2.
	/// </summary>
	void Update()
	{
		if(cDungeon_Manager.GetInstance() != null)
		{
			if(cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_INTRO)
			{
				m_fIntroTimer -= Time.deltaTime;
				if(m_fIntroTimer <= 0.0f)
				{
					m_fIntroTimer = Random.Range(m_IntroAnimInterval.x, m_IntroAnimInterval.y);

					switch(Random.Range(0, 3))
					{
						case 0: m_Player.PlayAnim("intro_sword_attack"); break;
						case 1: m_Player.PlayAnim("intro_wave"); break;
						case 2: m_Player.PlayAnim("intro_lookaround"); break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs after Update so behaviours advance and the transform is written before the state logic;
	/// while paused (timeScale 0) the pose is still applied but no hop starts or lands.
	/// </summary>
	private void LateUpdate()
	{
		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			m_Behaviours[i].Update();
		}

		ApplyScale();
		ApplyRotation();
		ApplyMovement();

		if(Time.timeScale > 0.0f)
		{
			bool bStartMurder = false;

			switch(m_State)
			{
				case eState.STATE_IDLE:
				{
					// In idle, a queued hop starts on the first frame one exists.
					if(!bStartMurder && m_QueuedDirections.Count > 0)
					{
						StartQueuedMovement();
					}

					break;
				}

				case eState.STATE_MOVING:
				{
					// A finished hop is the landing point: the state returns to idle before the
					// landing checks, so a kill below can still overwrite it.
					if(GetBehaviour<cDungeon_PlayerBehaviourMovement>().IsDone())
					{
						m_State = eState.STATE_IDLE;

						// The voice line only plays when entering a different set that is very
						// hard and the roll passes.
						if(m_NextSet &&
						   m_NextSet != m_CurrentSet &&
						   m_NextSet.IsDifficulty(cDungeon_Set.eDifficulty.VERY_HARD) &&
						   Random.Range(0.0f, 1.0f) <= m_VeryHardHazardVOChance)
						{
							cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.OCCASIONAL_HAZARD);
						}

						m_CurrentSet = m_NextSet;
						m_NextSet = null;

						// The target tile moves into the current slot; the old current tile is
						// kept as context for death animations and OnLand.
						cDungeon_Tile PreviousTile = m_CurrentTiles[0];
						m_CurrentTiles[0] = m_CurrentTiles[1];
						m_CurrentTiles[1] = null;

						if(m_CurrentTiles[0] != null)
						{
							GetBehaviour<cDungeon_PlayerBehaviourMovement>().OnPlayerLand(m_CurrentTiles[0]);
							m_CurrentTiles[0].OnPlayerLand();
						}

						// A null tile (landing on nothing) counts as death.
						bool bShouldDie = ShouldDieOnLand(m_CurrentTiles[0]);

						cDungeon_SetManager.GetInstance().OnPlayerLand(transform.position, bShouldDie);

						if(bShouldDie)
						{
							// On broken floor, the broken tile itself is passed as the previous
							// tile; otherwise the tile just left is passed.
							cDungeon_Tile TileBeforeBrokenTile = PreviousTile;
							if(m_CurrentTiles[0] != null && m_CurrentTiles[0].GetTileType() == cDungeon_Tile.eTileTypes.TILE_TYPE_BROKEN_FLOOR)
							{
								TileBeforeBrokenTile = m_CurrentTiles[0];
							}
							Kill(m_CurrentTiles[0], TileBeforeBrokenTile);
						}
						else
						{
							OnLand(PreviousTile);

							// In the running state the hero hops forward again on every landing.
							if(cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_RUNNING)
							{
								QueueMovement(eDirection.DIRECTION_FORWARDS);
							}

							// The next hop starts in the same frame, with no idle frame between
							// landing and take-off.
							if(m_QueuedDirections.Count > 0)
							{
								StartQueuedMovement();
							}
						}
					}

					break;
				}
			}
		}
	}

	public cDungeon_Player GetPlayer()
	{
		return m_Player;
	}

	/// <summary>
	/// A null argument is ignored. A different previous player is destroyed at once, and the new
	/// one is placed under the holder at zero offset and rotation with scale 1.25.
	/// </summary>
	public void SetPlayer(GameObject Player)
	{
		if(Player != null)
		{
			if(m_Player != null && m_Player.gameObject != Player)
			{
				DestroyImmediate(m_Player.gameObject);
			}

			Player.transform.SetParent(m_PlayerHolder.transform, false);
			Player.transform.localPosition = Vector3.zero;
			Player.transform.localEulerAngles = Vector3.zero;
			Player.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);

			Player.SetActive(true);

			m_Player = Player.GetComponent<cDungeon_Player>();
			m_Player.Restart();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		OnCollision(other);
	}

	/// <summary>
	/// Checked on every physics step while overlapping, so a hazard that turns deadly mid-overlap
	/// still kills.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		OnCollision(other);
	}

	private void OnCollision(Collider other)
	{
		if(IsAlive())
		{
			if(m_CurrentSet != null)
			{
				// The current set maps the collider to one of its tiles, or null when the collider
				// belongs to none.
				cDungeon_Tile CollidedHazard = m_CurrentSet.OnCollision(other.gameObject);
				bool bKill = false;
				if(CollidedHazard != null)
				{
					// Tiles flagged this way kill only if they are the current or target tile;
					// others decide through ShouldDieOnCollision.
					if(CollidedHazard.OnlyKillWhenOnTile())
					{
						if(CollidedHazard == m_CurrentTiles[0] ||
							CollidedHazard == m_CurrentTiles[1])
						{
							bKill = true;
						}
					}
					else if(CollidedHazard.ShouldDieOnCollision())
					{
						bKill = true;
					}

					if(bKill)
					{
						iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
						Kill(CollidedHazard);
					}
				}
			}
		}
		else if(m_State == eState.STATE_ABOUT_TO_DIE)
		{
			if(m_MurderingBehaviour.OnCollision(other.gameObject))
			{
				Murder();
			}
		}
	}

	public bool IsAlive()
	{
		return (m_State != eState.STATE_DEAD &&
			   m_State != eState.STATE_ABOUT_TO_DIE);
	}

	public bool IsDead()
	{
		return m_State == eState.STATE_DEAD;
	}

	public void QueueMovement(eDirection Direction)
	{
		m_QueuedDirections.Add(Direction);
	}

	/// <summary>
	/// Works only while playing, with no tutorial popup and not paused. From idle with an empty
	/// queue the tap starts a press; otherwise, while alive, it queues a forward hop until the
	/// queue holds m_QueueTaps entries.
	/// </summary>
	public override void OnTapDown(Vector2 position)
	{
		if((cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING) && CanMove(eDirection.DIRECTION_FORWARDS, false) && !cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TUTORIAL_POPUP_SCREEN) && Time.timeScale > 0.0f)
		{
			if(m_State == eState.STATE_IDLE && m_QueuedDirections.Count == 0)
			{
				GetBehaviour<cDungeon_PlayerBehaviourPress>().Start();
				m_State = eState.STATE_DOWN;
				m_bSwiped = false;
			}
			else if(IsAlive() && m_QueuedDirections.Count < m_QueueTaps)
			{
				QueueMovement(eDirection.DIRECTION_FORWARDS);
			}

			m_TryAgainHolder.SetActive(false);

			cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.MOVE_PLAYER_ON_TAP, null);
		}
	}

	/// <summary>
	/// A tap without a swipe hops forward when that is allowed; otherwise the hop reuses
	/// m_Direction. AttemptToMovePlayer returns the state to idle if the move is refused.
	/// </summary>
	public override void OnTapUp(Vector2 position)
	{
		if(m_State == eState.STATE_DOWN)
		{
			GetBehaviour<cDungeon_PlayerBehaviourPress>().Stop();

			if(!m_bSwiped)
			{
				if(AllowedDirection(eDirection.DIRECTION_FORWARDS))
				{
					m_Direction = eDirection.DIRECTION_FORWARDS;
					GetBehaviour<cDungeon_PlayerBehaviourTurn>().Start(m_Direction);
				}
			}

			AttemptToMovePlayer(m_Direction);
		}
	}

	/// <summary>
	/// A cancelled press goes back to idle without hopping.
	/// </summary>
	public override void OnCancelTap()
	{
		if(m_State == eState.STATE_DOWN)
		{
			GetBehaviour<cDungeon_PlayerBehaviourPress>().Stop();
			m_State = eState.STATE_IDLE;
		}
	}

	public override void OnLeftSwipe()
	{
		HandleSwipe(eDirection.DIRECTION_LEFT);
	}

	public override void OnRightSwipe()
	{
		HandleSwipe(eDirection.DIRECTION_RIGHT);
	}

	public override void OnUpSwipe()
	{

	}

	public override void OnDownSwipe()
	{
		HandleSwipe(eDirection.DIRECTION_BACKWARDS);
	}

	/// <summary>
	/// During a press the swipe sets the direction and hops at once; turning only happens if the
	/// direction is allowed, and CanMove rejects disallowed ones. Mid-hop with a non-empty queue,
	/// the whole queue is replaced by this one direction; in any other case the swipe is ignored.
	/// </summary>
	private void HandleSwipe(eDirection Direction)
	{
		if(cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING)
		{
			if(m_State == eState.STATE_DOWN)
			{
				m_bSwiped = true;
				m_Direction = Direction;

				if(AllowedDirection(Direction))
				{
					GetBehaviour<cDungeon_PlayerBehaviourTurn>().Start(m_Direction);
				}

				GetBehaviour<cDungeon_PlayerBehaviourPress>().Stop();

				AttemptToMovePlayer(m_Direction);
			}
			else if(m_QueuedDirections.Count > 0)
			{
				ClearMovementQueue();
				QueueMovement(Direction);
			}
		}
	}

	public bool ShouldDieOnLand(cDungeon_Tile Tile)
	{
		return (Tile == null || Tile.ShouldDieOnLand());
	}

	/// <summary>
	/// The opening hop of a run is always forward, skipping the press step.
	/// </summary>
	public void Play()
	{
		m_Player.CreateSpade();

		GetBehaviour<cDungeon_PlayerBehaviourPress>().Stop();

		m_Direction = eDirection.DIRECTION_FORWARDS;
		GetBehaviour<cDungeon_PlayerBehaviourTurn>().Start(m_Direction);

		AttemptToMovePlayer(m_Direction);

		cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.MOVE_PLAYER_ON_TAP, null);
	}

	public void Kill()
	{
		Kill(m_CurrentTiles[0], null);
	}

	/// <summary>
	/// A null tile uses the blank tile type for trigger, sound and analytics. Movement is paused
	/// only when Tile equals slot 0; two nulls also match, so a hop into nothing with no current
	/// tile freezes too.
	/// </summary>
	public void Kill(cDungeon_Tile Tile, cDungeon_Tile PreviousTile = null)
	{
		string DeathTrigger;
		cAudioManager.eSound DeathSound = cAudioManager.eSound.NOT_SET;

		if(Tile != null)
		{
			DeathTrigger = Tile.GetDeathTrigger(PreviousTile);
			DeathSound = Tile.GetDeathSound(PreviousTile);

			cAnalyticsManager.GetInstance().LogDeathType(Tile.GetTileType().ToString());
		}
		else
		{
			DeathTrigger = cDungeon_Tile.GetDeathTriggerFromType(cDungeon_Tile.eTileTypes.TILE_TYPE_BLANK, PreviousTile);
			DeathSound = cDungeon_Tile.GetDeathSoundFromType(cDungeon_Tile.eTileTypes.TILE_TYPE_BLANK, PreviousTile);

			cAnalyticsManager.GetInstance().LogDeathType(cDungeon_Tile.eTileTypes.TILE_TYPE_BLANK.ToString());
		}

		if(Tile == m_CurrentTiles[0])
		{
			GetBehaviour<cDungeon_PlayerBehaviourMovement>().Pause(true);
		}

		Kill(DeathTrigger, DeathSound);
	}

	/// <summary>
	/// Marks the hero dead, drops queued hops and moves the dungeon into its dying state before the
	/// camera reacts.
	/// </summary>
	public void Kill(string deathTrigger, cAudioManager.eSound deathSound)
	{
		if(m_Player != null)
		{
			m_Player.PlayAnim(deathTrigger);
		}

		m_State = eState.STATE_DEAD;
		m_QueuedDirections.Clear();

		cDungeon_Manager.GetInstance().SetState(cDungeon_Manager.eState.STATE_DYING);
		cDungeon_Camera.GetInstance().OnPlayerDeath();

		cAudioManager.GetInstance().TryPlaySound(deathSound, null);

		if(Random.Range(0.0f, 1.0f) <= m_VODeathChance)
		{
			cMasterManager.GetInstance().m_VOManager.PlayVO(cVOManager.eType.OCCASIONAL_DEATH);
		}
	}

	/// <summary>
	/// First call: enters about-to-die, shows the murderer and notifies the camera. Second call,
	/// after contact in OnCollision: plays the squash animation and kills. Both calls stop movement
	/// and clear the queue.
	/// </summary>
	public void Murder()
	{
		GetBehaviour<cDungeon_PlayerBehaviourMovement>().Pause(true);
		m_QueuedDirections.Clear();

		if(m_bStartedMurder)
		{
			if(m_Player != null)
			{
				m_Player.PlayAnim("death_squashed");
			}

			m_State = eState.STATE_DEAD;
			cDungeon_Manager.GetInstance().SetState(cDungeon_Manager.eState.STATE_DYING);

			cAnalyticsManager.GetInstance().LogDeathType("Camera_death");
		}
		else
		{
			m_State = eState.STATE_ABOUT_TO_DIE;
			m_Murderer.SetActive(true);
			m_bStartedMurder = true;

			cDungeon_Camera.GetInstance().OnPlayerDeath();
		}
	}

	public void ClearMovementQueue()
	{
		m_QueuedDirections.Clear();
	}

	/// <summary>
	/// Passing null detaches. Starting a hop, Restart and Continue also detach.
	/// </summary>
	public void AttachToObject(GameObject AttachToObject)
	{
		m_AttachToObject = AttachToObject;
		if(m_AttachToObject != null)
		{
			m_AttachToObjectOffset = m_AttachToObject.transform.position;
		}
	}

	/// <summary>
	/// Called when the world is shifted by fOffset; ApplyMovement(false) keeps the shift from
	/// counting as distance.
	/// </summary>
	public void OnPositionReset(float fOffset)
	{
		m_Player.OnPositionReset(fOffset);
		GetBehaviour<cDungeon_PlayerBehaviourMovement>().OnPositionReset(fOffset);

		ApplyScale();
		ApplyRotation();
		ApplyMovement(false);
	}

	public Vector3 GetStartPosition()
	{
		return GetBehaviour<cDungeon_PlayerBehaviourMovement>().GetStartPosition();
	}

	/// <summary>
	/// The target is computed before CanMove because CanMove and the kill checks read
	/// m_CurrentTiles[1], which CalculateNextSetAndTile fills. No target tile means a jump into
	/// nothing and kills, as does a target whose ShouldDieOnJump says so.
	/// </summary>
	private void AttemptToMovePlayer(eDirection Direction)
	{
		Vector3 EndPosition = CalculateNextSetAndTile(Direction);

		if(CanMove(Direction))
		{
			bool bKill = true;
			if(m_CurrentTiles[1] != null)
			{
				bKill = m_CurrentTiles[1].ShouldDieOnJump(Direction);
			}

			if(bKill)
			{
				if(m_CurrentTiles[0] != null)
				{
					m_CurrentTiles[0].OnPlayerLeave(true);
				}
				Kill(m_CurrentTiles[1], m_CurrentTiles[0]);
			}
			else
			{
				m_State = eState.STATE_MOVING;

				m_AttachToObject = null;

				GetBehaviour<cDungeon_PlayerBehaviourJump>().Start(m_CurrentTiles[1]);
				GetBehaviour<cDungeon_PlayerBehaviourMovement>().Start(transform.position, EndPosition);

				m_Player.OnPlayerMove();

				if(m_CurrentTiles[0] != null)
				{
					m_CurrentTiles[0].OnPlayerLeave(false);
				}
			}
		}
		else
		{
			m_State = eState.STATE_IDLE;
		}
	}

	/// <summary>
	/// Position is the sum of every behaviour's offset plus the attached object's displacement; for
	/// example, attached at z 10 and that object now at z 12 adds 2. The change from the old z is
	/// added to the distance, so a hop from z 4 to z 5 adds 1 over its frames.
	/// </summary>
	private void ApplyMovement(bool bApplyDistance = true)
	{
		float fX = 0.0f;
		float fY = 0.0f;
		float fZ = 0.0f;

		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			fX += m_Behaviours[i].GetPositionX();
			fY += m_Behaviours[i].GetPositionY();
			fZ += m_Behaviours[i].GetPositionZ();
		}

		if(m_AttachToObject != null)
		{
			fX += (m_AttachToObject.transform.position.x - m_AttachToObjectOffset.x);
			fY += (m_AttachToObject.transform.position.y - m_AttachToObjectOffset.y);
			fZ += (m_AttachToObject.transform.position.z - m_AttachToObjectOffset.z);
		}

		if(bApplyDistance)
		{
			float fOldZ = transform.position.z;
			m_fDistanceMoved += (fZ - fOldZ);

			if(m_bIsScoring)
			{
				cDungeon_Manager.GetInstance().SetScore(m_fDistanceMoved);
			}
		}

		transform.position = new Vector3(fX, fY, fZ);

		if(m_AttachToObject != null)
		{
			// While attached, the set manager is told the new position each frame, as after a
			// landing.
			cDungeon_SetManager.GetInstance().OnPlayerLand(transform.position, false);
		}
	}

	/// <summary>
	/// Scales multiply; for example, a press factor of 0.8 on y with every other factor 1 gives y
	/// 0.8.
	/// </summary>
	private void ApplyScale()
	{
		float fX = 1.0f;
		float fY = 1.0f;
		float fZ = 1.0f;

		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			fX *= m_Behaviours[i].GetScaleX();
			fY *= m_Behaviours[i].GetScaleY();
			fZ *= m_Behaviours[i].GetScaleZ();
		}

		transform.localScale = new Vector3(fX, fY, fZ);
	}

	private void ApplyRotation()
	{
		float fX = 0.0f;
		float fY = 0.0f;
		float fZ = 0.0f;

		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			fX += m_Behaviours[i].GetRotationX();
			fY += m_Behaviours[i].GetRotationY();
			fZ += m_Behaviours[i].GetRotationZ();
		}

		transform.localEulerAngles = new Vector3(fX, fY, fZ);
	}

	private Vector3 GetVectorForDirection(eDirection Direction)
	{
		switch(Direction)
		{
			case eDirection.DIRECTION_FORWARDS: return Vector3.forward;
			case eDirection.DIRECTION_BACKWARDS: return Vector3.back;
			case eDirection.DIRECTION_LEFT: return Vector3.left;
			case eDirection.DIRECTION_RIGHT: return Vector3.right;
		}
		// Any direction not listed above falls back to forward.
		return Vector3.forward;
	}

	private void StartQueuedMovement()
	{
		GetBehaviour<cDungeon_PlayerBehaviourTurn>().Start(m_QueuedDirections[0]);
		AttemptToMovePlayer(m_QueuedDirections[0]);

		// AttemptToMovePlayer can call Kill, which empties the queue, so the count is checked
		// before removing.
		if(m_QueuedDirections.Count > 0)
		{
			m_QueuedDirections.RemoveAt(0);
		}
	}

	/// <summary>
	/// Reads the set and tile under the hero's current position; the next set and target tile are
	/// cleared.
	/// </summary>
	private void CalculateCurrentSetAndTile()
	{
		m_CurrentSet = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(transform.position);
		if(m_CurrentSet != null)
		{
			m_CurrentTiles[0] = m_CurrentSet.GetTileAtWorldPosition(transform.position);

			UpdateSetName(m_CurrentSet);
		}
		else
		{
			m_CurrentTiles[0] = null;
		}

		m_NextSet = null;
		m_CurrentTiles[1] = null;
	}

	/// <summary>
	/// Finds where a continued hero respawns and returns the change in distance. A set with an end
	/// tile moves the hero one row ahead, which gives 1. Otherwise the hero steps forward row by row
	/// until the set changes; for example, three rows to leave gives 3, and a hero who died outside
	/// any set steps forward to the next set. During the tutorial it steps back row by row instead,
	/// until it reaches the previous set, then comes one row forward again. For example, stepping
	/// back two rows to reach the previous set gives -2 + 1 = -1.
	/// </summary>
	private float CalculateContinueSetAndTile()
	{
		cDungeon_Set OldSet = m_CurrentSet;
		cDungeon_Set Set = m_CurrentSet;

		Vector3 CurrentPosition = transform.position;
		// x is zeroed so respawn lookups use the centre column.
		CurrentPosition.x = 0;

		float fDistanceChange = 0;

		if(Set != null && Set.DoesContainTileType(cDungeon_Tile.eTileTypes.TILE_TYPE_END))
		{
			fDistanceChange = 1.0f;
			CurrentPosition.x = 0.0f;
			CurrentPosition.z = CurrentPosition.z + 1;

			m_CurrentSet = OldSet = Set;
		}
		else if(Set != null && cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON))
		{
			while(true)
			{
				if(OldSet == m_CurrentSet)
				{
					fDistanceChange -= 1.0f;
					CurrentPosition.z = CurrentPosition.z - 1;
				}
				else
				{
					fDistanceChange += 1.0f;
					CurrentPosition.z = CurrentPosition.z + 1;

					OldSet = m_CurrentSet;
					break;
				}

				OldSet = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(CurrentPosition);
			}
		}
		else
		{
			while(OldSet == m_CurrentSet)
			{
				fDistanceChange += 1.0f;
				CurrentPosition.z = CurrentPosition.z + 1;

				OldSet = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(CurrentPosition);
			}
		}

		// OldSet now holds the set the respawn point lies in, which may be null.
		m_CurrentSet = OldSet;

		if(m_CurrentSet != null)
		{
			if(m_CurrentSet.DoesContainTileType(cDungeon_Tile.eTileTypes.TILE_TYPE_KRAKEN))
			{
				// Kraken sets move the respawn point to x 1 before the tile lookup.
				CurrentPosition.x = 1.0f;
			}

			m_CurrentTiles[0] = m_CurrentSet.GetTileAtWorldPosition(CurrentPosition);
		}
		else
		{
			m_CurrentTiles[0] = null;
		}

		if(m_CurrentSet != null)
		{
			UpdateSetName(m_CurrentSet);
		}

		m_NextSet = null;
		m_CurrentTiles[1] = null;

		return fDistanceChange;
	}

	/// <summary>
	/// The end point is the current position plus the direction vector times the move distance.
	/// Tiles are queried with the hero's collider size at the time the jump ends, so moving tiles
	/// are judged by where they will be; a centre-landing tile moves the end point to its predicted
	/// position. This also sets m_NextSet and m_CurrentTiles[1].
	/// </summary>
	private Vector3 CalculateNextSetAndTile(eDirection Direction)
	{
		Vector3 EndPosition = transform.position;

		float fJumpTime = GetBehaviour<cDungeon_PlayerBehaviourMovement>().GetAnimationTime();

		float fMoveDistance = GetBehaviour<cDungeon_PlayerBehaviourMovement>().GetMoveDistance();
		EndPosition = EndPosition + (GetVectorForDirection(Direction) * fMoveDistance);

		m_NextSet = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(EndPosition);
		if(m_NextSet != null)
		{
			Vector3 PlayerDimensions = Vector3.zero;

			if(m_Player != null)
			{
				PlayerDimensions = new Vector3(m_Player.GetCollider().radius, m_Player.GetCollider().height, m_Player.GetCollider().radius);
			}

			List<cDungeon_Tile> PossibleTiles = m_NextSet.GetTilesAtWorldPositionAndDimensionsInTime(EndPosition, PlayerDimensions, fJumpTime);

			cDungeon_Tile BestTile = cDungeon_Tile.PickBestTile(transform.localPosition, PossibleTiles, m_CurrentTiles[0]);
			m_CurrentTiles[1] = BestTile;

			if(BestTile != null && BestTile.ShouldLandOnCentre())
			{
				EndPosition = BestTile.GetWorldPositionAfterTime(fJumpTime);
			}

			UpdateSetName(m_NextSet);
		}
		else
		{
			m_CurrentTiles[1] = null;
		}

		return EndPosition;
	}

	/// <summary>
	/// Refuses left at local x of -3 or less and right at 3 or more. While attached, a non-hazard
	/// target that accepts the move is allowed; otherwise the move is refused when the current tile
	/// is itself moving that way. With no target tile it returns true, and AttemptToMovePlayer then
	/// kills.
	/// </summary>
	private bool CanMove(eDirection Direction, bool bCheckNextTile = true)
	{
		if(bCheckNextTile && !AllowedDirection(Direction))
		{
			return false;
		}

		if(Direction == eDirection.DIRECTION_LEFT)
		{
			Vector3 CurrentLocalPosition = transform.localPosition;
			if(CurrentLocalPosition.x <= -3.0f)
			{
				return false;
			}
		}

		if(Direction == eDirection.DIRECTION_RIGHT)
		{
			if(transform.localPosition.x >= 3.0f)
			{
				return false;
			}
		}

		if(m_AttachToObject != null)
		{
			if(bCheckNextTile)
			{
				if(m_CurrentTiles[1] != null)
				{
					//the tile we are checking is not a hazard and we can move into it
					if(m_CurrentTiles[1].CanMoveInto(Direction) && !m_CurrentTiles[1].IsHazard())
					{
						return true;
					}
				}

				if(m_CurrentTiles[0].IsMovingInDirection(GetVectorForDirection(Direction)))
				{
					return false;
				}
			}
		}

		return (!bCheckNextTile || m_CurrentTiles[1] == null || m_CurrentTiles[1].CanMoveInto(Direction));
	}

	public float GetMoveSpeed()
	{
		return GetBehaviour<cDungeon_PlayerBehaviourMovement>().GetMoveSpeed();
	}

	private void UpdateSetName(cDungeon_Set Set)
	{
	}

	private void OnLand(cDungeon_Tile PreviousTile)
	{
		if(PreviousTile != null)
		{
			cDungeon_Tile.eTileTypes Type = PreviousTile.GetTileType();

			switch(Type)
			{
				case cDungeon_Tile.eTileTypes.TILE_TYPE_BRIDGE_HAZARD:
					break;
			}
		}
	}

	private void AddBehaviour(cDungeon_PlayerBehaviour Behaviour)
	{
		m_Behaviours.Add(Behaviour);
	}

	/// <summary>
	/// Matches the exact runtime type, so subclasses of T are not found; returns null when absent.
	/// </summary>
	public T GetBehaviour<T>() where T : cDungeon_PlayerBehaviour
	{
		System.Type Type = typeof(T);

		for(int i = 0; i < m_Behaviours.Count; i++)
		{
			if(Type == m_Behaviours[i].GetType())
			{
				return m_Behaviours[i] as T;
			}
		}

		return null;
	}

	/// <summary>
	/// While forced, AllowedDirection accepts only the given direction.
	/// </summary>
	public void ForceDirection(bool bForce, eDirection Direction)
	{
		m_bForceDirection = bForce;
		m_ForcedDirection = Direction;
	}

	/// <summary>
	/// Backwards is refused during the tutorial stage, even if it is the forced direction.
	/// </summary>
	private bool AllowedDirection(eDirection Direction)
	{
		if(	Direction == eDirection.DIRECTION_BACKWARDS &&
			cDungeon_Manager.GetInstance().IsTutorialStage())
		{
			return false;
		}

		return (!m_bForceDirection || Direction == m_ForcedDirection);
	}

	/// <summary>
	/// Picks one of two celebration animations with equal odds.
	/// </summary>
	public void Celebrate()
	{
		if(m_Player != null)
		{
			if(Random.Range(0, 2) == 0)
			{
				m_Player.PlayAnim("celebrate_dance");
			}
			else
			{
				m_Player.PlayAnim("celebrate_flip");
			}
		}
	}

	public void Dig(bool bDig)
	{
		m_Player.Dig(bDig);
	}

	public bool IsScoring()
	{
		return m_bIsScoring;
	}

	/// <summary>
	/// When false, ApplyMovement still tracks distance but stops pushing it to the score.
	/// </summary>
	public void SetIsScoring(bool bIsScoring)
	{
		m_bIsScoring = bIsScoring;
	}
}
