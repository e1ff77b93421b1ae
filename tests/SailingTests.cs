/*
 * Drives voyages, the treasure cave and the screenshot tool through the game's own state flow,
 * feeding input through the host as swipes, taps, presses and keys, and asserting on manager
 * states, TEMP_STAT counts, store balances and active pages. ToVoyage brings a run from the title
 * into open sailing past the first tutorial swipe. Sail then steers lane by lane, and every swipe
 * is followed by SettleLane so the next one registers. Ram and the pickup test build on Sail,
 * while the cave tests enter through EnterCave or ToRiggedChestChoice, wait for the chest choice
 * and tap a chest by projecting its collider onto the cave camera. Every scenario ends by
 * requiring Engine.ExceptionCount to be zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// Voyages (job 8), the treasure cave (job 9) and the screenshot tool (job 30), reached through the game's own
	/// flow and driven by the host's swipes, taps, presses and keys.
	/// </summary>
	public class SailingTests
	{
		/// <summary>
		/// These three are read on every use instead of cached, so after managers are rebuilt (a
		/// revived ship, a cave replacing the sea) they return whichever instance is current.
		/// </summary>
		static cGameManager Game { get { return Master.m_GameManager; } }
		static cSailing_PlayerManager Player { get { return cSailing_PlayerManager.GetInstance(); } }
		static cSaveDataComponent_Stats Stats { get { return cSaveDataComponent_Stats.GetInstance(); } }

		/// <summary>
		/// Tests assert exact TEMP_STAT counts such as 1, so each scenario relies on these starting
		/// from zero.
		/// </summary>
		static int Temp(cSaveDataComponent_Stats.eStats stat)
		{
			return Stats.GetStatAsInt(stat, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
		}

		/// <summary>
		/// Dereferences the sailing manager directly, so it fails when no voyage exists; ToVoyage
		/// checks GetInstance for null before calling it.
		/// </summary>
		static cSailing_Manager.eState Voyage()
		{
			return cSailing_Manager.GetInstance().GetCurrentState();
		}

		/// <summary>
		/// As a run reaches a voyage: three map pieces, the dungeon's stage-complete page and its continue button;
		/// then the first voyage's tutorial is swiped through (to the left lane). before runs on the title.
		/// </summary>
		static void ToVoyage(Action before = null)
		{
			Title();
			if (before != null)
			{
				before();
			}
			// The Job8 test later expects this count back at 0, showing the voyage spent all three
			// pieces.
			cTapesDisplay.IncreaseLockerKeysCollected("test", 3);
			Game.StartState(cGameManager.eState.DUNGEON_STAGE_COMPLETE);
			Press("DUNGEON_STAGE_COMPLETE_CONTINUE");
			// The null check comes first because Voyage() dereferences the manager, which appears
			// only once the continue press has loaded the sea.
			Assert.True(Start.WaitFor(() => cSailing_Manager.GetInstance() != null && Voyage() == cSailing_Manager.eState.STATE_SAILING), "sailing");
			Assert.True(Start.WaitFor(() => Player.m_State == cSailing_PlayerManager.eState.TUTORIAL), "tutorial waits for a swipe");
			// The tutorial waits for any swipe; a left one moves the ship from the middle lane to
			// LEFT, which the Job8 test relies on.
			GameHost.Swipe("left");
			SettleLane();
		}

		/// <summary>A frame with no touch (the input manager takes the next swipe only after one), then the lane change.</summary>
		static void SettleLane()
		{
			Engine.Frame();
			// The WaitFor result is ignored, so a lane change that never finishes within 60 frames
			// is caught only by the caller's own assertions.
			Start.WaitFor(() => Player.m_CurrentLane == Player.m_TargetLane, 60);
		}

		static int LaneOf(Transform t)
		{
			// Lane indices run 0 to 4 with the middle lane at x = 0, hence the +2; e.g. x =
			// -m_fDistanceBetweenLanes gives -1 + 2 = 1, LEFT, as the Job8 test asserts.
			return (int)Math.Round(t.position.x / Player.m_fDistanceBetweenLanes) + 2;
		}

		/// <summary>Something of type T (not yet hit) in the lane between behind and ahead units of the ship.</summary>
		static T Find<T>(int lane, float behind, float ahead) where T : Component
		{
			float z = Player.GetZPosition();
			// Returns the first match in FindObjectsOfType order, not the closest; a disabled
			// collider marks something already hit and is skipped.
			foreach (T item in UnityEngine.Object.FindObjectsOfType<T>())
			{
				float dz = item.transform.position.z - z;
				Collider collider = item.GetComponent<Collider>();
				// lane < 0 matches any lane; the z window is -behind < dz < ahead, so Ram's
				// Find(-1, -3f, 30f) accepts only 3 < dz < 30, strictly ahead of the ship.
				if ((lane < 0 || LaneOf(item.transform) == lane) && dz > -behind && dz < ahead && (collider == null || collider.enabled))
				{
					return item;
				}
			}
			return null;
		}

		static bool Blocked(int lane, float ahead)
		{
			// Also counts obstacles up to 2 units behind, so a lane the ship is still passing
			// stays blocked.
			return Find<cSailing_Obstacle>(lane, 2f, ahead) != null;
		}

		/// <summary>
		/// Sails until done, one lane at a time toward goal() (-1: anywhere); when dodging, never into an obstacle's
		/// lane ahead, and out of the ship's own when one comes near. Frames run on while the ship is not sailing.
		/// </summary>
		static void Sail(int frames, Func<int> goal, Func<bool> done, bool dodge = true)
		{
			for (int i = 0; i < frames && !done(); i++)
			{
				// While dying, resurrecting or finishing, no steering happens; frames just advance
				// and the frame budget still counts down.
				if (Voyage() != cSailing_Manager.eState.STATE_SAILING)
				{
					Engine.Frame();
					continue;
				}
				int lane = (int)Player.m_CurrentLane;
				int want = goal != null ? goal() : -1;
				// With dodging on, a missing goal or a goal lane blocked within 8 units is
				// replaced by the search below.
				if (dodge && (want < 0 || Blocked(want, 8f)))
				{
					want = lane;
					// Candidates alternate around the current lane: lane+1, lane-1, lane+2,
					// lane-2, lane+3, each clamped to 0..4; from lane 1 that is 2, 0, 3, 0, 4. If
					// all are blocked, want keeps the last one tried.
					for (int d = 0; d < 5 && Blocked(want, 8f); d++)
					{
						want = Mathf.Clamp(lane + (d % 2 == 0 ? d / 2 + 1 : -(d / 2 + 1)), 0, 4);
					}
				}
				// Only one lane per step, so a goal two lanes away takes two swipes with a settle
				// between them.
				int next = want < 0 ? lane : lane + Math.Sign(want - lane);
				// A neighbouring lane blocked within 6 units is never entered while dodging; Ram
				// passes dodge false and swipes regardless.
				if (next != lane && (!dodge || !Blocked(next, 6f)))
				{
					GameHost.Swipe(next > lane ? "right" : "left");
					SettleLane();
					// No extra frame here, since SettleLane has already advanced the game.
					continue;
				}
				Engine.Frame();
			}
		}

		/// <summary>Sails into the nearest obstacle ahead.</summary>
		static void Ram()
		{
			// dodge is false so the ship steers straight into the obstacle; with nothing ahead the
			// goal is -1 and it holds its lane until one appears.
			Sail(3000, () =>
			{
				cSailing_Obstacle ahead = Find<cSailing_Obstacle>(-1, -3f, 30f);
				return ahead != null ? LaneOf(ahead.transform) : -1;
			}, () => Voyage() != cSailing_Manager.eState.STATE_SAILING, false);
		}

		[Fact]
		public void Job8_AVoyageTakesThreeMapPiecesAndSwipesChangeLane()
		{
			ToVoyage();

			Assert.Equal(0, cTapesDisplay.GetLockerKeysCollected());
			Assert.Equal(cGameManager.eState.PLAYING_SAILING, Game.m_State);
			Assert.True(Master.m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_SAILING));
			Assert.Equal(cSailing_SeaManager.eLane.LEFT, Player.m_CurrentLane);
			GameHost.Swipe("left");
			SettleLane();
			Assert.Equal(cSailing_SeaManager.eLane.LEFT_EDGE, Player.m_CurrentLane);
			// A second left swipe at the edge leaves the ship in LEFT_EDGE, so lanes clamp rather
			// than wrap.
			GameHost.Swipe("left");
			SettleLane();
			Assert.Equal(cSailing_SeaManager.eLane.LEFT_EDGE, Player.m_CurrentLane);
			GameHost.Swipe("right");
			SettleLane();
			Assert.Equal(cSailing_SeaManager.eLane.LEFT, Player.m_CurrentLane);
			// The ship model's local x must match the lane index: LEFT sits one lane distance left
			// of centre, compared to 3 decimal places.
			Assert.Equal(-Player.m_fDistanceBetweenLanes, Player.GetComponentInChildren<cSailing_ShipController>().transform.localPosition.x, 3);
			Assert.True(Player.GetZPosition() > 0f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue12_SailingIntoAPickupCollectsItsPrize()
		{
			ToVoyage();
			// Pinned: every pickup is a coin.
			cSailing_PickupManager pickups = cSailing_PickupManager.GetInstance();
			// With the points chance zeroed and coins at 100, every pickup spawned is a coin, so
			// exactly one coin should be credited.
			pickups.m_PickupInfos[(int)cSailing_PickupManager.ePickupType.POINTS].m_Chance = 0;
			pickups.m_PickupInfos[(int)cSailing_PickupManager.ePickupType.COINS].m_Chance = 100;
			int coins = Master.m_StoreManager.GetItemBalance("currency_coins");
			cSailing_Pickup target = null;
			Sail(3000, () =>
			{
				// The chosen coin is kept while still active so the goal does not hop between
				// coins; a new one is sought more than 1 unit ahead once it is gone.
				target = target != null && target.isActiveAndEnabled ? target : Find<cSailing_Pickup_Coins>(-1, -1f, 40f);
				return target != null ? LaneOf(target.transform) : -1;
			}, () => Temp(cSaveDataComponent_Stats.eStats.SAILING_PICKUPS_COLLECTED) > 0);

			Assert.Equal(1, Temp(cSaveDataComponent_Stats.eStats.SAILING_PICKUPS_COLLECTED));
			Assert.Equal(1, Temp(cSaveDataComponent_Stats.eStats.COINS_COLLECTED));
			Assert.Equal(coins + 1, Master.m_StoreManager.GetItemBalance("currency_coins"));
			// Collected pickups are deactivated rather than destroyed, so target stays a valid
			// object to check.
			Assert.True(Start.WaitFor(() => !target.gameObject.activeSelf, 60), "collected pickups go back to the pool");
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue3_AnObstacleTriggerWrecksTheShipAndANewPlayerSailsOnFromTheMiddleLane()
		{
			ToVoyage();
			Ram();

			Assert.Equal(cSailing_Manager.eState.STATE_DYING, Voyage());
			Assert.Equal(cSailing_PlayerManager.eState.DYING, Player.m_State);
			int deaths = 0;
			// Whatever kind of obstacle the ship hit, exactly one of these five death counters
			// must have moved.
			foreach (cSaveDataComponent_Stats.eStats stat in new[] { cSaveDataComponent_Stats.eStats.SAILING_DEATH_ROCK, cSaveDataComponent_Stats.eStats.SAILING_DEATH_CANNON,
				cSaveDataComponent_Stats.eStats.SAILING_DEATH_KRAKEN, cSaveDataComponent_Stats.eStats.SAILING_DEATH_VERTICAL_SHIP, cSaveDataComponent_Stats.eStats.SAILING_DEATH_DEBRIS })
			{
				deaths += Temp(stat);
			}
			Assert.Equal(1, deaths);

			// Before the cave's tutorial is done the game continues by itself: the ship comes back in the middle lane.
			Assert.True(Start.WaitFor(() => Voyage() == cSailing_Manager.eState.STATE_RESURRECTING, 200), "revives");
			Assert.Equal(cSailing_SeaManager.eLane.MIDDLE, Player.m_CurrentLane);
			// The window from 1000 units behind to 5 ahead must be empty, so the revived ship is
			// not placed into an obstacle.
			Assert.Null(Find<cSailing_Obstacle>(-1, 1000f, 5f));
			Assert.True(Start.WaitFor(() => Voyage() == cSailing_Manager.eState.STATE_SAILING, 90), "sails again");
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AWreckAfterTheCaveTutorialOffersTheContinueScreen()
		{
			ToVoyage();
			// Completing the cave tutorial here is what turns the wreck into a death with the
			// continue screen instead of an automatic revival.
			Master.m_TutorialManager.TutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE);
			Ram();

			Assert.True(Start.WaitFor(() => Voyage() == cSailing_Manager.eState.STATE_DIED, 200), "dies");
			Assert.Equal(cGameManager.eState.CONTINUE_SCREEN, Game.m_State);
			Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.CONTINUE_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AVoyageThatReachesTheFinishCompletesTheStageAndLeadsToTheCave()
		{
			ToVoyage();
			// No goal is given, so the ship only dodges until the finish is reached or 4000 frames
			// pass.
			Sail(4000, null, () => Voyage() == cSailing_Manager.eState.STATE_RESULTS);

			Assert.True(Start.WaitFor(() => Voyage() == cSailing_Manager.eState.STATE_RESULTS, 200), "reached the finish");
			Assert.True(cSailing_SeaManager.GetInstance().HasPlacedEndChunk());
			Assert.Equal(1, Temp(cSaveDataComponent_Stats.eStats.SAILING_COMPLETED));
			Assert.Equal(cGameManager.eState.SAILING_STAGE_COMPLETE, Game.m_State);
			Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.SAILING_STAGE_COMPLETE_SCREEN));

			Press("SAILING_STAGE_COMPLETE_CONTINUE");
			Assert.True(Start.WaitFor(() => cTreasureCaveManager.GetInstance() != null && cSailing_Manager.GetInstance() == null), "the cave replaces the sea");

			// The first cave pays; leaving it goes on with the run's next stage, a dungeon.
			cTreasureCaveManager cave = cTreasureCaveManager.GetInstance();
			// Chest 1 is tapped; the cave's first visit is expected to pay, so the result page
			// follows.
			WaitForChestChoice(cave);
			TapChest(1);
			Assert.True(Start.WaitFor(() => cave.GetState() == cTreasureCaveManager.eState.RESULT, 200), "result");
			// Two presses: the first leaves the won page, the second leaves the set page, as in
			// the Job9 test.
			Press("SHARE_CHARACTER_LEAVE");
			Press("SHARE_CHARACTER_LEAVE");
			Assert.True(Start.WaitFor(() => cTreasureCaveManager.GetInstance() == null && cDungeon_Manager.GetInstance() != null
				&& cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING, 900), "next stage");
			Assert.True(Game.IsRunActive());
			Assert.Equal(cGameManager.eState.PLAYING_DUNGEON, Game.m_State);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job8_AManagerWakingTwiceLeavesTheLiveOneInChargeOfTheVoyage()
		{
			ToVoyage();
			// The live singletons are captured before any copy is made so identity can be compared
			// afterwards.
			Component[] live = { cSailing_Manager.GetInstance(), cSailing_SeaManager.GetInstance(), cSailing_ObstacleManager.GetInstance(), Player };
			GameObject voyage = Game.m_SailingTemplate;
			// The voyage template's managers are found with includeInactive true, since the
			// template's children may be inactive.
			Component[] copies = { voyage.GetComponentInChildren<cSailing_Manager>(true), voyage.GetComponentInChildren<cSailing_SeaManager>(true),
				voyage.GetComponentInChildren<cSailing_ObstacleManager>(true), voyage.GetComponentInChildren<cSailing_PlayerManager>(true) };

			// A second copy of each manager from the voyage prefab wakes and destroys itself.
			foreach (Component copy in copies)
			{
				UnityEngine.Object.Instantiate(copy.gameObject);
			}
			Assert.Same(live[0], cSailing_Manager.GetInstance());
			Assert.Same(live[1], cSailing_SeaManager.GetInstance());
			Assert.Same(live[2], cSailing_ObstacleManager.GetInstance());
			Assert.Same(live[3], Player);
			// Ramming afterwards shows the live managers still run the voyage after the copies
			// woke.
			Ram();
			Assert.Equal(cSailing_Manager.eState.STATE_DYING, Voyage());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job8_AVoyageSailsWithoutTheGameplayPage()
		{
			// The gameplay page is removed from the UI manager's private m_Pages dictionary on the
			// title, before the voyage that would use it starts.
			ToVoyage(() => ((Dictionary<cPage.ePage, cPage>)Build.Get(Ui, "m_Pages")).Remove(cPage.ePage.GAMEPLAY_SCREEN));
			Ram();

			Assert.Equal(cSailing_PlayerManager.eState.DYING, Player.m_State);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job8_AVoyageStartedAgainOnASeaThatPlacedItsFinishLaysNewSea()
		{
			ToVoyage();
			// With the level timer set below zero, the sea places its finish within the 600 frames
			// waited for below.
			cSailing_Manager.GetInstance().m_fLevelTimer = -1f;
			Sail(600, null, () => cSailing_SeaManager.GetInstance().HasPlacedEndChunk());
			Assert.True(cSailing_SeaManager.GetInstance().HasPlacedEndChunk(), "finish placed");

			// The voyage starts again on the same sea (cSailing_Manager.OnEnable, the voyage's start).
			GameObject manager = cSailing_Manager.GetInstance().gameObject;
			// Deactivating then reactivating the manager reruns its OnEnable, which starts the
			// voyage again on the same sea.
			manager.SetActive(false);
			manager.SetActive(true);
			// done always returns false, so exactly 300 frames of dodging run before the check.
			Sail(300, null, () => false);
			float z = Player.GetZPosition();
			// An active chunk more than 10 units ahead of the ship shows new sea was laid instead
			// of the old finish remaining.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<cSailing_SeaChunk>(), chunk => chunk.IsChunkActive()
				&& chunk.transform.position.z > z + 10f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job8_AShuffleBagShufflesEveryRound()
		{
			// Two entries, a hundred rounds: some round must come out in the same order as the one before.
			cShuffleBag<int> bag = new cShuffleBag<int>();
			bag.Add(0);
			bag.Add(1);
			int repeats = 0;
			int previous = -1;
			for (int round = 0; round < 100; round++)
			{
				int first = bag.GetNext();
				// Each round of two draws must yield both entries, so the second is always 1 -
				// first.
				Assert.Equal(1 - first, bag.GetNext());
				repeats += first == previous ? 1 : 0;
				previous = first;
			}
			// If every shuffle were random, a hundred rounds with no repeated order would occur
			// with chance about 2^-99, so zero repeats means rounds only alternate.
			Assert.True(repeats > 0, "rounds only alternate");
		}

		/// <summary>Into the cave as the stage-complete page's continue goes there.</summary>
		static cTreasureCaveManager EnterCave()
		{
			Game.TransitionToState(cGameManager.eState.TREASURE_CAVE);
			// Returns the manager only after the state transition has loaded the cave scene, so
			// callers may use it immediately.
			Assert.True(Start.WaitFor(() => cTreasureCaveManager.GetInstance() != null), "cave");
			return cTreasureCaveManager.GetInstance();
		}

		static void WaitForChestChoice(cTreasureCaveManager cave)
		{
			// Up to 1200 frames are allowed for the cave's intro before chests become selectable.
			Assert.True(Start.WaitFor(() => cave.GetState() == cTreasureCaveManager.eState.SELECTING_CHEST, 1200), "chest choice");
		}

		/// <summary>A tap where the chest shows on the cave's camera.</summary>
		static void TapChest(int index)
		{
			cTreasureCaveManager cave = cTreasureCaveManager.GetInstance();
			// The collider's bounds centre is projected through the cave's own camera, so the tap
			// lands on the chest whatever the screen size.
			Vector3 point = cave.m_Camera.WorldToScreenPoint(cave.m_Chests[index].GetComponent<Collider>().bounds.center);
			GameHost.Tap(point.x, point.y);
		}

		[Fact]
		public void Job9_ATapOnAChestPicksItAndTheTutorialCaveAlwaysPays()
		{
			Title();
			cTreasureCaveManager cave = EnterCave();
			TapChest(0);
			// A tap before the chest choice opens nothing, so the state must not be OPENING_CHEST.
			Assert.NotEqual(cTreasureCaveManager.eState.OPENING_CHEST, cave.GetState());
			WaitForChestChoice(cave);
			Assert.Equal(1, Temp(cSaveDataComponent_Stats.eStats.TREASURE_CAVES_VISITED));

			TapChest(2);
			Assert.Equal(cTreasureCaveManager.eState.OPENING_CHEST, cave.GetState());
			// The private index of the picked chest is read by reflection through Build.Get.
			Assert.Equal(2, (int)Build.Get(cave, "m_PreviousChestIndex"));
			Assert.True(cave.HasWonAPrize());
			Assert.True(cave.m_Chests[2].m_WinEffects.activeSelf);
			Assert.True(Start.WaitFor(() => cave.GetState() == cTreasureCaveManager.eState.RESULT, 200), "result");
			Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.CHARACTER_WON_SCREEN));
			// The tutorial cave awards the character named by this tweakable, which must now be
			// unlocked.
			string prize = Master.m_TweakablesManager.m_TutorialCharacterAwardedSoomlaID;
			Assert.True(Master.m_CharacterManager.GetCharacterWithSoomlaID(prize).m_Unlocked);
			Assert.True(Master.m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE));

			// Leaving: the won page, the set page, then out of the cave to the title (no run is on).
			Press("SHARE_CHARACTER_LEAVE");
			Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.SET_COMPLETE_SCREEN));
			Press("SHARE_CHARACTER_LEAVE");
			// The second leave press starts the cave's EXIT state; since no run is active, it ends
			// on the title.
			Assert.Equal(cTreasureCaveManager.eState.EXIT, cave.GetState());
			Assert.True(Start.WaitFor(() => cTreasureCaveManager.GetInstance() == null && Game.m_State == cGameManager.eState.TITLE_SCREEN, 600), "title");
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// A cave after the tutorial with stored losses, where the odds are taken away so only the forced rules
		/// decide a pick.
		/// </summary>
		static cTreasureCaveManager ToRiggedChestChoice(int losses)
		{
			Title();
			Master.m_TutorialManager.TutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE);
			// Each call stores one more loss in the player's save data before the cave is entered.
			for (int i = 0; i < losses; i++)
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().IncreaseTreasureCaveLosses();
			}
			cTreasureCaveManager cave = EnterCave();
			// With both chances at zero, any win can only come from the forced rules being tested.
			cave.m_ChanceToUnlockCharacter = 0f;
			cave.m_ChanceToUnlockCharacterAfterVideo = 0f;
			WaitForChestChoice(cave);
			return cave;
		}

		[Fact]
		public void AfterFiveLossesInARowThePickAlwaysWins()
		{
			cTreasureCaveManager cave = ToRiggedChestChoice(5);

			TapChest(1);
			Assert.True(cave.HasWonAPrize());
			// A forced win after five losses resets the stored loss count to zero.
			Assert.Equal(0, cSaveDataComponent_Player.GetInstance().GetSaveData().GetTreasureCaveLosses());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ALossOffersAVideoForASecondPickOfAnotherChest()
		{
			cTreasureCaveManager cave = ToRiggedChestChoice(0);

			TapChest(1);
			Assert.False(cave.HasWonAPrize());
			// A losing pick adds one to the stored losses.
			Assert.Equal(1, cSaveDataComponent_Player.GetInstance().GetSaveData().GetTreasureCaveLosses());
			Assert.True(Start.WaitFor(() => Master.m_UIManager.IsPageActive(cPage.ePage.LOOT_CAVE_LOSS_SCREEN), 200), "loss page");

			// Watching the video returns the cave to choosing; tapping chest 1 again is then
			// ignored because it was already picked.
			Press("TREASURE_CAVE_LOSS_WATCH_VIDEO");
			Assert.Equal(cTreasureCaveManager.eState.SELECTING_CHEST, cave.GetState());
			Assert.True(cave.HasWatchedAVideo());
			TapChest(1);
			Assert.Equal(cTreasureCaveManager.eState.SELECTING_CHEST, cave.GetState());

			// The first video ever watched for the cave makes its pick a winner.
			TapChest(0);
			Assert.Equal(cTreasureCaveManager.eState.OPENING_CHEST, cave.GetState());
			Assert.True(cave.HasWonAPrize());
			// The winning second pick also resets the stored losses.
			Assert.Equal(0, cSaveDataComponent_Player.GetInstance().GetSaveData().GetTreasureCaveLosses());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job30_KeySAndTheCaptureButtonShootEveryLanguage()
		{
			Title();
			GameHost.Key(KeyCode.S);
			GameHost.Wait(10);

			// The folder and file names use the screen size, e.g. 1920x1080 gives
			// Screenshots/<language>/1920x1080/1920x1080_1.png.
			string size = Screen.width + "x" + Screen.height;
			foreach (string language in new[] { "english", "spanish" })
			{
				BigGustave.Png png = BigGustave.Png.Open(Path.Combine(Application.persistentDataPath, "Screenshots", language, size, size + "_1.png"));
				Assert.Equal((Screen.width, Screen.height), (png.Width, png.Height));
			}
			// After shooting every language, time scale and the current language are restored to 1
			// and english.
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("english", UnityEngine.Object.FindObjectOfType<DummyLocalization>().CurrentLanguage);

			Assert.True(GameHost.Press("CaptureButton"));
			// During a capture the game is paused and the capture button is removed so it does not
			// appear in the shots.
			Assert.Equal(0f, Time.timeScale);
			Assert.Null(UnityEngine.Object.FindObjectOfType<STool.CaptureButton>());
			GameHost.Wait(10);
			Assert.Equal(1f, Time.timeScale);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<STool.CaptureButton>());
			// Two captures were taken in total: one from the S key and one from the button.
			Assert.Equal(2, (int)Build.Get(STool.ScreenshotsTool.Instance, "captureCount"));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
