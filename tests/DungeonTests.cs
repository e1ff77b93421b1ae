using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// The dungeon run from the start command: the title's hero, tap and swipe hops, coins, deaths,
	/// continues, dig spots, the end chest and the next stage, with the host's own dungeon scene
	/// and set templates. A returning player's first stage is Set_Start ×2, Set_Water (a coin at
	/// row z 7, water across the lane at z 8), Set_Coins or Set_Spikes (z 10 on), Set_End. The second
	/// stage's medium set is Set_Skeleton.
	/// </summary>
	public class DungeonTests
	{
		static cDungeon_Manager Dungeon { get { return cDungeon_Manager.GetInstance(); } }

		static Vector3 Hero()
		{
			return cDungeon_PlayerController.GetInstance().transform.position;
		}

		static void Hop(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				GameHost.Tap(540, 960);
				GameHost.Wait(14);
			}
		}

		static void Swipe(string direction)
		{
			GameHost.Swipe(direction);
			GameHost.Wait(14);
		}

		/// <summary>From the start to row 7 (the coin), round the water on the left, back to the lane at row 9.</summary>
		static void RunPastWater()
		{
			Hop(7);
			Swipe("left");
			Swipe("left");
			Hop(2);
			Swipe("right");
			Swipe("right");
			Assert.Equal(new Vector3(0f, 0f, 9f), Hero());
		}

		/// <summary>Hops along the lane to the row before target, steps across, and hops onto it.</summary>
		static void HopOnto(Vector3 target)
		{
			while (Hero().z < target.z - 1.5f)
			{
				Hop();
			}
			while (Hero().x < target.x - 0.5f)
			{
				Swipe("right");
			}
			Hop();
		}

		[Fact]
		public void Job4_TheTitleHeroIdlesAndPlaysIntroAnimations()
		{
			Title();

			Assert.Equal(cDungeon_Manager.eState.STATE_INTRO, Dungeon.GetState());
			Assert.True(HeroIn("intro_idle"));
			Assert.True(Start.WaitFor(() => HeroIn("intro_sword_attack") || HeroIn("intro_wave") || HeroIn("intro_lookaround"), 400));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job5_TapStartsTheRunTapsHopAndSwipesTurn()
		{
			Veteran();

			GameHost.Tap(540, 960);
			GameHost.Wait(14);
			Assert.Equal(cGameManager.eState.PLAYING_DUNGEON, Master.m_GameManager.m_State);
			Assert.True(Shown(cPage.ePage.GAMEPLAY_SCREEN));
			Assert.Equal(new Vector3(0f, 0f, 1f), Hero());

			Hop();
			Swipe("right");
			Assert.Equal(new Vector3(1f, 0f, 2f), Hero());
			Swipe("left");
			Swipe("left");
			Assert.Equal(new Vector3(-1f, 0f, 2f), Hero());
			Swipe("down");
			Assert.Equal(new Vector3(-1f, 0f, 1f), Hero());
			Assert.Equal(2, Dungeon.GetScore());

			// An up swipe turns nothing: its release hops forward as a tap does. Then two quick taps:
			// the second is queued while the first hop is in the air.
			Swipe("up");
			Assert.Equal(new Vector3(-1f, 0f, 2f), Hero());
			GameHost.Tap(540, 960);
			GameHost.Tap(540, 960);
			GameHost.Wait(30);
			Assert.Equal(new Vector3(-1f, 0f, 4f), Hero());
			Assert.Equal(4, Dungeon.GetScore());
			Assert.Equal(4, TempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue11_AShortCourseGivesACoinAWaterDeathAndTheEndChest()
		{
			Veteran();

			Hop(7);
			Assert.Equal(cDungeon_Tile.eTileTypes.TILE_TYPE_COIN, cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(Hero()).GetTileAtWorldPosition(Hero()).GetTileType());
			Assert.Equal(1, Dungeon.GetCoinsCollected());
			Assert.Equal(1, Master.m_StoreManager.GetItemBalance("currency_coins"));

			Hop();
			Assert.Equal(cDungeon_Manager.eState.STATE_DYING, Dungeon.GetState());
			Assert.True(HeroIn("death_water"));
			Assert.True(Shows(cPage.ePage.CONTINUE_SCREEN));

			GameHost.Press("CONTINUE_SCREEN_WATCH_VIDEO");
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 200));
			Assert.Equal(new Vector3(0f, 0f, 10f), Hero());

			for (int i = 0; i < 12 && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING; i++)
			{
				Hop();
			}
			cDungeon_Chest chest = UnityEngine.Object.FindObjectOfType<cDungeon_Chest>();
			Assert.True(Start.WaitFor(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<cEffectType>(), x => x.transform.position.z == chest.transform.position.z), 300));
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_COMPLETE, 400));
			Assert.True(chest.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
			Assert.True(chest.m_AmountText.gameObject.activeSelf);
			Assert.Equal(new Vector3(0f, 0f, 19f), Hero());
			Assert.Equal(1, TempStat(cSaveDataComponent_Stats.eStats.DUNGEONS_COMPLETED));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job5_AnEndChestWithAnEmptyScoreTableGivesNoScoreAndTheStageCompletes()
		{
			Veteran();
			cDungeonReward reward = Master.m_DifficultyManager.GetDungeonDifficultyInfo().m_Reward;
			reward.m_CoinsChance = 0f;
			reward.m_MapFragmentsChance = 0f;
			reward.m_Scores.Clear();

			RunPastWater();
			for (int i = 0; i < 12 && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING; i++)
			{
				Hop();
			}
			int score = Dungeon.GetScore();
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_COMPLETE, 400));
			Assert.Equal(score, Dungeon.GetScore());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job6_ADigSpotWithoutSpadesOffersAVideoThenDigs()
		{
			Veteran();
			// Pinned: the dig spot is the water set's, beside the coin at row 7, and its prize is no zombie.
			cDungeon_XMTSBehaviour spot = null;
			foreach (cDungeon_XMTSBehaviour each in UnityEngine.Object.FindObjectsOfType<cDungeon_XMTSBehaviour>())
			{
				each.SetState(cDungeon_XMTSBehaviour.eState.STATE_INACTIVE);
				spot = each.transform.position.z == 7f ? each : spot;
			}
			spot.SetState(cDungeon_XMTSBehaviour.eState.STATE_ACTIVE);
			Master.m_XMTSManager.m_Rewards[(int)cXMTSManager.eRewardType.ZOMBIE].m_Chance = 0;
			Vector3 target = spot.transform.position;

			HopOnto(target);
			Assert.Equal(cDungeon_Manager.eState.STATE_XMTS, Dungeon.GetState());
			Assert.True(Shows(cPage.ePage.NO_SPADES_SCREEN));

			GameHost.Press("NO_SPADES_WATCH_VIDEO");
			Assert.True(Start.WaitFor(() => Shown(cPage.ePage.X_M_T_S_SCREEN), 200));
			Assert.True(Start.WaitFor(() => HeroIn("dig_start") || HeroIn("dig_loop"), 60));
			Assert.False(spot.IsActive());
			Assert.True(Start.WaitFor(() => TempStat(cSaveDataComponent_Stats.eStats.XMTS_DUG_UP) == 1, 300));

			Assert.True(Start.WaitFor(() => Find("XTMS_CONTINUE") != null && Settled(), 300));
			Press("XTMS_CONTINUE");
			Assert.Equal(cDungeon_Manager.eState.STATE_PLAYING, Dungeon.GetState());
			Assert.Equal(target, Hero());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job7_TheTutorialRevivesAFallenHeroWithoutAsking()
		{
			Title();

			// The first tutorial set (from row 6) has water in its corners; the hop into it is made from the
			// start set (rows 2 to 5), whose first row the tutorial steps back to.
			Hop(5);
			Swipe("left");
			Swipe("left");
			Swipe("left");
			Hop();
			Assert.True(HeroIn("death_water"));
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_CONTINUE, 200));
			Assert.False(Shown(cPage.ePage.CONTINUE_SCREEN));
			Assert.Equal(new Vector3(0f, 0f, 2f), Hero());
			Assert.True(cDungeon_PlayerController.GetInstance().m_ResurrectionEffect.activeSelf);
			Assert.True(cDungeon_PlayerController.GetInstance().m_TryAgainHolder.activeSelf);

			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 100));
			Hop();
			Assert.Equal(new Vector3(0f, 0f, 3f), Hero());
			Assert.False(cDungeon_PlayerController.GetInstance().m_TryAgainHolder.activeSelf);
			Assert.Equal(0, Master.m_GameManager.GetContinuesUsed());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job7_AContinueBoughtWithCoinsTakesItsCostAndTheNextCostsDouble()
		{
			Veteran();
			int cost = (int)ElneRex.Store.cFatStoreManager.GetInstance().GetItemCostAsDouble("bp_continue_for_coins");
			// Coins come after the title, where they would bring the captain's tutorial.
			DieInTheDungeon(() => ElneRex.Store.cFatStoreManager.GetInstance().GiveItemForFree("currency_coins", 1000, "Test"));

			Press("CONTINUE_SCREEN_BUY");
			Assert.Equal(1000 - cost, Balance("currency_coins"));
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 200));
			Assert.Equal(cGameManager.eState.PLAYING_DUNGEON, Master.m_GameManager.m_State);

			DieInTheDungeon();
			Press("CONTINUE_SCREEN_BUY");
			Assert.Equal(1000 - 3 * cost, Balance("currency_coins"));
			Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 200));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job10_ACompletedStageLeadsToTheNextStage()
		{
			Veteran();

			RunPastWater();
			for (int i = 0; i < 12 && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING; i++)
			{
				Hop();
			}
			Assert.True(Shows(cPage.ePage.DUNGEON_STAGE_COMPLETE_SCREEN, 500));
			Assert.Equal(1, Master.m_DifficultyManager.GetDifficulty(cDifficultyManager.eLevelType.Dungeon));
			Assert.True(Master.m_StoreManager.GetItemBalance("currency_maps") < 3);

			GameHost.Press("DUNGEON_STAGE_COMPLETE_CONTINUE");
			Assert.True(Start.WaitFor(() => Dungeon != null && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 600));
			Assert.True(Master.m_GameManager.IsRunActive());
			Assert.Equal(cGameManager.eState.PLAYING_DUNGEON, Master.m_GameManager.m_State);
			GameHost.Wait(20);
			Assert.Equal(new Vector3(0f, 0f, 1f), Hero());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job18_TheFirstSkeletonPausesTheRunForItsTutorial()
		{
			Veteran();
			RunPastWater();
			for (int i = 0; i < 12 && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING; i++)
			{
				Hop();
			}
			Assert.True(Shows(cPage.ePage.DUNGEON_STAGE_COMPLETE_SCREEN, 500));
			GameHost.Press("DUNGEON_STAGE_COMPLETE_CONTINUE");
			Assert.True(Start.WaitFor(() => Dungeon != null && Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 600));

			// The second stage's medium set: the skeleton's post in the lane, the skeleton walking two rows on.
			Vector3 post = UnityEngine.Object.FindObjectOfType<cDungeon_MovingSkeletonBehaviour>().transform.parent.position;
			string log = Output(() => HopOnto(post));
			Assert.Equal(post, Hero());
			Assert.True(Shows(cPage.ePage.TUTORIAL_POPUP_SCREEN));
			Assert.Equal(cDungeon_Manager.eState.STATE_TUTORIAL_PAUSED, Dungeon.GetState());
			Assert.Contains("FTUE Stage=TUTORIAL_SKELETON_START", log);

			GameHost.Press("TUTORIAL_POPUP_CONTINUE");
			Assert.Equal(cDungeon_Manager.eState.STATE_PLAYING, Dungeon.GetState());
			Assert.False(Master.m_TutorialManager.IsTutorialActive());
			Assert.True(cSaveDataComponent_Player.GetInstance().GetSaveData().GetHasCompletedTutorial((int)cTutorialManager.eTutorialIndex.TUTORIAL_SKELETON));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job29_TheCoinPickupEffectComesFromItsPoolAndGoesBack()
		{
			Veteran();

			Hop(7);
			cEffectType effect = Array.Find(UnityEngine.Object.FindObjectsOfType<cEffectType>(), x => x.m_Type == eEffectTypes.EFFECT_TYPE_COIN_PICKUP);
			Assert.NotNull(effect);
			Assert.Equal(7f, effect.transform.position.z);

			Assert.True(Start.WaitFor(() => !effect.gameObject.activeSelf, 120));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void EdgesStopSideHopsBackHopsLoseNoScoreAndWaterKillsFromTheSide()
		{
			Veteran();

			Hop(3);
			Swipe("down");
			Assert.Equal(new Vector3(0f, 0f, 2f), Hero());
			Hop();
			Assert.Equal(3, Dungeon.GetScore());

			for (int i = 0; i < 4; i++)
			{
				Swipe("left");
			}
			Assert.Equal(new Vector3(-3f, 0f, 3f), Hero());

			// Round to the water's left bank (row 8), then one sideways hop into it.
			Hop(5);
			Swipe("right");
			Assert.Equal(new Vector3(-2f, 0f, 8f), Hero());
			Swipe("right");
			Assert.True(HeroIn("death_water"));
			Assert.Equal(cDungeon_Manager.eState.STATE_DYING, Dungeon.GetState());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// A moving floor (4 units at 1.5 a second: 2.67 s a leg, to and fro) near the end of its first leg
		/// when one long frame finishes that leg with 1.6 s to spare: the floor is 1.6 s into the way back.
		/// </summary>
		[Fact]
		public void Job5_AMovingFloorKeepsToItsPathThroughAFrameHitch()
		{
			Veteran();
			GameObject set = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Dungeon/Sets/Set_MovingFloor"));
			// A set hides itself once built; shown again, its floor sets off from its first node.
			set.SetActive(true);
			set.SetActive(true);
			Transform floor = set.GetComponentInChildren<cDungeon_MovingPlatformBehaviour>().transform;
			Assert.True(Start.WaitFor(() => floor.localPosition.x >= 1f, 300));

			float step = Engine.FrameStep;
			Engine.FrameStep = 4f / 1.5f - (floor.localPosition.x + 2f) / 1.5f + 1.6f;
			try
			{
				Engine.Frame();
			}
			finally
			{
				Engine.FrameStep = step;
			}
			Assert.Equal(2f - 1.5f * 1.6f, floor.localPosition.x, 2);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// Whether stepping onto the cell now meets the hazard: a blade or trap by its own rule, the others
		/// when a collider of theirs is in the hero's place there (the moving floor when it is not).
		/// </summary>
		static bool Meets(GameObject hazard, Vector3 cell)
		{
			Bounds hero = new Bounds(cell + new Vector3(0f, 0.75f, 0f), new Vector3(0.6f, 1.5f, 0.6f));
			bool there = Array.Exists(hazard.GetComponentsInChildren<Collider>(), x => x.enabled && x.bounds.Intersects(hero));
			cDungeon_OpenCloseBehaviour arm = hazard.GetComponent<cDungeon_OpenCloseBehaviour>();
			return arm != null ? arm.ShouldDie() : there != (hazard.GetComponentInChildren<cDungeon_MovingPlatformBehaviour>() != null);
		}

		/// <summary>
		/// Each hazard of the host's sets, in its own copy of its set laid after the two start sets of a
		/// returning player's course: the hero steps onto (or beside) it just after its deadly moment and
		/// lives, stays, and dies of its tile type at the next; a continue takes him to the next set. The
		/// moving floor kills nobody: stepped onto as it comes, it carries him.
		/// </summary>
		[Fact]
		public void EachHazardKillsAtItsDeadlyMomentAndSparesTheHeroBetween()
		{
			// The set, its hazard, the cell stepped onto from the row before (x, row of the set), the frames
			// the hazard takes to come round, and the tile type the hero dies of.
			(string set, string hazard, int x, int row, int frames, string death)[] cases =
			{
				("Set_Blades", "Blade_1_2", 0, 1, 240, "BLADE"),
				("Set_Blades", "BearTrap_4_5", 2, 4, 240, "BEAR_TRAP"),
				("Set_Fire", "FirePit_1_3", 0, 1, 240, "FIRE_PIT"),
				("Set_Fire", "Fire_Pillar_3_2", -2, 3, 240, "PILLAR"),
				("Set_Crusher", "StampingBlock_1_3", 0, 1, 240, "STAMPING_BLOCK"),
				("Set_Crusher", "Crusher_3_3", 1, 3, 240, "CRUSHER"),
				("Set_Arrows", "HammerGround_1_3", 0, 1, 0, "HAMMER_GROUND"),
				("Set_Arrows", "WallSpawner_3_0", 2, 3, 240, "PROJECTILE_SHOOTER"),
				("Set_Boulder", "Boulder_0_3", 0, 2, 0, "BOULDER"),
				("Set_Island_Shark", "Shark_1_3", 0, 1, 240, "SHARK"),
				("Set_Deck_Barrels", "Barrel_1_0", 0, 1, 240, "BARREL"),
				("Set_Deck_Kraken", "Kraken_2_2", 1, 1, 400, "KRAKEN"),
				("Set_MovingFloor", "MovingFloor_1_3", 0, 1, 240, null),
			};
			Veteran();
			Master.m_GameManager.m_MaxContinues = cases.Length;
			cDungeon_SetManager manager = cDungeon_SetManager.GetInstance();
			List<cDungeon_Set> course = (List<cDungeon_Set>)Build.Get(manager, "m_Sets");
			course.RemoveRange(2, course.Count - 2);
			for (int i = 0; i < cases.Length; i++)
			{
				// As the set manager makes its sets: an instance under it, whose active colliders become triggers.
				course.Add(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Dungeon/Sets/" + cases[i].set), manager.transform).GetComponent<cDungeon_Set>());
				course[i + 2].gameObject.SetActive(true);
				Array.ForEach(course[i + 2].GetComponentsInChildren<Collider>(), x => x.isTrigger = true);
			}
			manager.Restart();
			Hop();

			for (int i = 0; i < cases.Length; i++)
			{
				(_, string hazard, int x, int row, int frames, string death) = cases[i];
				GameObject at = course[i + 2].transform.Find(hazard).gameObject;
				Vector3 cell = course[i + 2].transform.position + new Vector3(x, 0f, row);
				while (Hero().x < x - 0.5f)
				{
					Swipe("right");
				}
				while (Hero().x > x + 0.5f)
				{
					Swipe("left");
				}
				while (Hero().z < cell.z - 1.5f)
				{
					Hop();
				}
				if (Start.WaitFor(() => Meets(at, cell), frames))
				{
					Assert.True(Start.WaitFor(() => !Meets(at, cell), frames), hazard);
				}
				Hop();
				Vector3 landed = Hero();
				Assert.True(Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING && landed.z == cell.z, hazard);

				string log = Output(() => Start.WaitFor(() => Dungeon.GetState() != cDungeon_Manager.eState.STATE_PLAYING, frames + 60));
				if (death == null)
				{
					Assert.Equal(cDungeon_Manager.eState.STATE_PLAYING, Dungeon.GetState());
					Assert.NotEqual(landed.x, Hero().x);
					break;
				}
				Assert.Contains("Death Type=TILE_TYPE_" + death, log);
				Assert.True(Shows(cPage.ePage.CONTINUE_SCREEN), hazard);
				GameHost.Press("CONTINUE_SCREEN_WATCH_VIDEO");
				Assert.True(Start.WaitFor(() => Dungeon.GetState() == cDungeon_Manager.eState.STATE_PLAYING, 200), hazard);
			}
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
