using UnityEngine;
using ElneRex.Store;

// The special tiles cDungeon_Set.GetTileFromObject makes by tile type. Each finds the behaviour of
// its hazard under its object in Initialise and answers cDungeon_Tile's questions from it. A set's
// colliders all become triggers, and the base OnCollision counts any of the tile's own colliders as
// a hit, so tiles that are safe to touch say so.

/// <summary>
/// Swinging blade beside the path: deadly to touch while its arm is past the death angle.
/// </summary>
public class cDungeon_BladeTile : cDungeon_Tile
{
	private cDungeon_OpenCloseBehaviour m_Blade;

	public cDungeon_BladeTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Blade = m_TileObject.GetComponentInChildren<cDungeon_OpenCloseBehaviour>(true);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return base.OnCollision(CollisionObject) && m_Blade.ShouldDie();
	}
}

/// <summary>
/// Bear trap: its jaws open and shut on a timer; landing on or standing in shut jaws kills.
/// </summary>
public class cDungeon_BearTrapTile : cDungeon_Tile
{
	private cDungeon_OpenCloseBehaviour m_Trap;

	public cDungeon_BearTrapTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Trap = m_TileObject.GetComponentInChildren<cDungeon_OpenCloseBehaviour>(true);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return base.OnCollision(CollisionObject) && m_Trap.ShouldDie();
	}

	public override bool ShouldDieOnLand()
	{
		return m_Trap.ShouldDie();
	}
}

/// <summary>
/// Spikes: deadly while raised, whether landed on or risen under the hero.
/// </summary>
public class cDungeon_SpikesTile : cDungeon_Tile
{
	private cDungeon_SpikesBehaviour m_Spikes;

	public cDungeon_SpikesTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Spikes = m_TileObject.GetComponentInChildren<cDungeon_SpikesBehaviour>(true);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return base.OnCollision(CollisionObject) && m_Spikes.ShouldDie();
	}

	public override bool ShouldDieOnLand()
	{
		return m_Spikes.ShouldDie();
	}
}

/// <summary>
/// Fire pit: deadly while its flames burn (the set's cFirePit switches them).
/// </summary>
public class cDungeon_FirePitTile : cDungeon_Tile
{
	private cDungeon_FirePitBehaviour m_Fire;

	public cDungeon_FirePitTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Fire = m_TileObject.GetComponentInChildren<cDungeon_FirePitBehaviour>(true);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return base.OnCollision(CollisionObject) && m_Fire.IsOn();
	}

	public override bool ShouldDieOnLand()
	{
		return m_Fire.IsOn();
	}
}

/// <summary>
/// Shark water: the leaping shark kills what it touches and carries the hero off.
/// </summary>
public class cDungeon_SharkTile : cDungeon_Tile
{
	private cDungeon_SharkBehaviour m_Shark;

	public cDungeon_SharkTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Shark = m_TileObject.GetComponentInChildren<cDungeon_SharkBehaviour>(true);
	}

	/// <summary>
	/// A hit is only reported while the shark leaps, and the kill follows at once, so the shark
	/// takes the hero here.
	/// </summary>
	public override bool OnCollision(GameObject CollisionObject)
	{
		if (base.OnCollision(CollisionObject) && m_Shark.ShouldDieOnCollision())
		{
			m_Shark.OnCollision();
			return true;
		}
		return false;
	}
}

/// <summary>
/// Walking skeleton: touching it kills, and a walking skeleton stops to attack. Landing on its tile
/// starts the skeleton tutorial the first time.
/// </summary>
public class cDungeon_SkeletonTile : cDungeon_Tile
{
	private cDungeon_MovingSkeletonBehaviour m_Skeleton;

	public cDungeon_SkeletonTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Skeleton = m_TileObject.GetComponentInChildren<cDungeon_MovingSkeletonBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		cMasterManager.GetInstance().m_TutorialManager.ActivateTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_SKELETON);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		if (!base.OnCollision(CollisionObject))
		{
			return false;
		}

		if (m_Skeleton.IsMoving())
		{
			m_Skeleton.OnCollision();
		}
		return true;
	}
}

/// <summary>
/// Hammer floor: landing arms the hammer, which drops after its delay onto whoever is still there.
/// </summary>
public class cDungeon_HammerGroundTile : cDungeon_Tile
{
	private cDungeon_HammerGroundBehaviour m_HammerGround;

	public cDungeon_HammerGroundTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_HammerGround = m_TileObject.GetComponentInChildren<cDungeon_HammerGroundBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		m_HammerGround.OnPlayerLand();
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return m_HammerGround.HasLandedOn() && m_HammerGround.m_Hammer.OnCollision(CollisionObject);
	}
}

/// <summary>
/// Crusher row: its stamping block kills a hero on the row when it comes down; the base collision
/// test (any of its colliders) is the whole rule.
/// </summary>
public class cDungeon_CrusherTile : cDungeon_Tile
{
	public cDungeon_CrusherTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }
}

/// <summary>
/// Barrel: cannot be entered, and kills on touch wherever it rolls; the base tile rules are the
/// whole rule.
/// </summary>
public class cDungeon_BarrelTile : cDungeon_Tile
{
	public cDungeon_BarrelTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }
}

/// <summary>
/// Rolling boulder: only the rolling ball itself kills.
/// </summary>
public class cDungeon_BoulderTile : cDungeon_Tile
{
	private cDungeon_BoulderBehaviour m_Boulder;

	public cDungeon_BoulderTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Boulder = m_TileObject.GetComponentInChildren<cDungeon_BoulderBehaviour>(true);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return CollisionObject == m_Boulder.m_Boulder;
	}
}

/// <summary>
/// Pressure plate that sets the boulder rolling.
/// </summary>
public class cDungeon_BoulderTriggerTile : cDungeon_Tile
{
	private cDungeon_BoulderTriggerBehaviour m_Trigger;

	public cDungeon_BoulderTriggerTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Trigger = m_TileObject.GetComponentInChildren<cDungeon_BoulderTriggerBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		m_Trigger.OnPlayerLand();
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Gate: shut until opened (by its button or a boulder); its switch cable lights when it opens.
/// </summary>
public class cDungeon_GateTile : cDungeon_Tile
{
	private cDungeon_GateBehaviour m_Gate;

	public cDungeon_GateTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Gate = m_TileObject.GetComponentInChildren<cDungeon_GateBehaviour>(true);
		m_Gate.SetCable(m_Set.GetGateCable());
	}

	public override bool CanMoveInto(eDirection Direction)
	{
		return m_Gate.IsOpen() && base.CanMoveInto(Direction);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Floor switch that opens its set's gate.
/// </summary>
public class cDungeon_ButtonTile : cDungeon_Tile
{
	private cDungeon_GateBehaviour m_Gate;

	public cDungeon_ButtonTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Gate = m_Set.GetComponentInChildren<cDungeon_GateBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		if (!m_Gate.IsOpen())
		{
			m_Gate.Open();
		}
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Crumbling floor or damaged bridge: it holds once, gives way when the hero steps off, and a
/// second landing falls through. It is whole again for the next run.
/// </summary>
public class cDungeon_BrokenTile : cDungeon_Tile
{
	private bool m_bBroken;

	public cDungeon_BrokenTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Restart()
	{
		m_bBroken = false;
		m_TileObject.SetActive(true);
	}

	public override void OnPlayerLeave(bool bDying)
	{
		// A hop that kills never leaves the tile, so the floor only goes on a real step off.
		if (!bDying)
		{
			m_bBroken = true;
			m_TileObject.SetActive(false);
		}
	}

	public override bool ShouldDieOnLand()
	{
		return m_bBroken;
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Moving platform: carries the hero who lands on it, and is found where it will be when a hop
/// ends.
/// </summary>
public class cDungeon_MovingPlatformTile : cDungeon_Tile
{
	private cDungeon_MovingPlatformBehaviour m_Platform;

	public cDungeon_MovingPlatformTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Platform = m_TileObject.GetComponentInChildren<cDungeon_MovingPlatformBehaviour>(true);
	}

	public override Vector3 GetWorldPosition()
	{
		return m_Platform.GetWorldPosition();
	}

	public override Vector3 GetWorldPositionAfterTime(float deltaTime)
	{
		return m_Platform.GetWorldPosition(deltaTime);
	}

	public override bool IsMovingInDirection(Vector3 Direction)
	{
		return m_Platform.IsMovingInDirection(Direction);
	}

	public override void OnPlayerLand()
	{
		cDungeon_PlayerController.GetInstance().AttachToObject(m_Platform.gameObject);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Ground under an optional coin: landing on a shown coin collects it.
/// </summary>
public class cDungeon_CoinTile : cDungeon_Tile
{
	private cDungeon_CoinBehaviour m_Coin;

	public cDungeon_CoinTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Coin = m_TileObject.GetComponentInChildren<cDungeon_CoinBehaviour>(true);
	}

	/// <summary>
	/// Coins are hidden again so the set manager can show a new choice.
	/// </summary>
	public override void Restart()
	{
		m_Coin.SetActive(false);
	}

	public override void OnPlayerLand()
	{
		if (!m_Coin.IsActive())
		{
			return;
		}

		m_Coin.SetActive(false);
		cDungeon_Manager.GetInstance().OnCoinCollect();

		cCurrencyDisplay coinDisplay = cMasterManager.GetInstance().m_CoinDisplay;
		coinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.INGAME_COIN_HIT, m_Coin.transform, true, null, false);
		coinDisplay.GiveCurrency(cCurrencyDisplay.eReason.INGAME_COIN_HIT, 1);
		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, 1);

		cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.COLLECT_COIN);
		cEffectManager.GetInstance().SpawnEffect(eEffectTypes.EFFECT_TYPE_COIN_PICKUP, m_Coin.transform.position, Vector3.zero);
		iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Dig spot: landing on a shown spot spends a spade and digs (X_M_T_S_SCREEN), or offers spades
/// when there are none (NO_SPADES_SCREEN). The dungeon waits in STATE_XMTS until cXMTSManager
/// leaves the screen, or lands the hero here again once spades arrive.
/// </summary>
public class cDungeon_XMTSTile : cDungeon_Tile
{
	private cDungeon_XMTSBehaviour m_Xmts;

	public cDungeon_XMTSTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Xmts = m_TileObject.GetComponentInChildren<cDungeon_XMTSBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		cDungeon_Manager manager = cDungeon_Manager.GetInstance();
		if (!m_Xmts.IsActive() || manager.GetState() != cDungeon_Manager.eState.STATE_PLAYING)
		{
			return;
		}

		cDungeon_PlayerController player = cDungeon_PlayerController.GetInstance();
		player.ClearMovementQueue();
		manager.SetState(cDungeon_Manager.eState.STATE_XMTS);

		// Buying the dig takes a spade; without one the store's can't-afford event brings up
		// NO_SPADES_SCREEN (cUIManager.CantAffordItem).
		cFatStoreManager store = cFatStoreManager.GetInstance();
		if (store.BuyItem(FatStore.XMTS_OPEN_ITEM_ID))
		{
			store.TakeItem(FatStore.XMTS_OPEN_ITEM_ID, 1, "XMTS");

			// The spot shows dug (with its dig thud) before the hero starts digging with the spade.
			m_Xmts.SetState(cDungeon_XMTSBehaviour.eState.STATE_DUG);
			player.Dig(true);

			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.X_M_T_S_SCREEN);
		}
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// End of the course: the score stops here and the hero runs on by itself; the end tile that holds
/// the chest gives the reward.
/// </summary>
public class cDungeon_EndTile : cDungeon_Tile
{
	private cDungeon_Chest m_Chest;

	public cDungeon_EndTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Chest = m_TileObject.GetComponentInChildren<cDungeon_Chest>(true);
	}

	public override void Restart()
	{
		cDungeon_PlayerController.GetInstance().SetIsScoring(true);
	}

	public override bool IsScoreEnding()
	{
		return true;
	}

	public override void OnPlayerLand()
	{
		cDungeon_Manager manager = cDungeon_Manager.GetInstance();

		if (manager.GetState() == cDungeon_Manager.eState.STATE_PLAYING)
		{
			cDungeon_PlayerController.GetInstance().SetIsScoring(false);
			manager.SetState(cDungeon_Manager.eState.STATE_RUNNING);
		}

		if (m_Chest != null && manager.GetState() == cDungeon_Manager.eState.STATE_RUNNING)
		{
			manager.SetChest(m_Chest);
			manager.SetState(cDungeon_Manager.eState.STATE_REWARD);
		}
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}

/// <summary>
/// Tutorial ground: landing moves the dungeon tutorial on a step.
/// </summary>
public class cDungeon_TutorialTile : cDungeon_Tile
{
	private cDungeon_TutorialBehaviour m_Tutorial;

	public cDungeon_TutorialTile(cDungeon_Set Set, GameObject TileObject) : base(Set, TileObject) { }

	public override void Initialise()
	{
		m_Tutorial = m_TileObject.GetComponentInChildren<cDungeon_TutorialBehaviour>(true);
	}

	public override void OnPlayerLand()
	{
		m_Tutorial.OnPlayerLand();
	}

	public override bool OnCollision(GameObject CollisionObject)
	{
		return false;
	}
}
