/*
 * Builds the Main scene and registers the Resources the game loads by path. BuildMain creates each
 * manager's object in a fixed order and fills its serialized fields through Build.Add and
 * Build.Set. Those calls take alternating field names and values, with the values made by helper
 * builders for difficulty, characters, tutorials, audio, gifts and rewards. RegisterResources
 * hands the engine a factory per path. It rebuilds the same sound, music and ambient lists the
 * audio manager receives, so every file path the manager names resolves to a clip. ms_Characters
 * and ms_SetNames feed the character manager's items and set details.
 */
using System;
using System.Collections.Generic;
using ElneRex.RemoteData;
using ElneRex.Store;
using ElneRex.UI;
using ElneRex.ZendeNor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The Main scene (every manager of the game with its Inspector values, the UI canvas and camera)
	/// and the Resources the build holds (pages, dungeon sets, sailing, audio clips, font materials).
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>The character sets of the catalogue's characters, in the FatStore order.</summary>
		static readonly (string id, cCharacterManager.eCharacterSets set)[] ms_Characters =
		{
			(FatStore.CHARACTER_DRAKE_ITEM_ID, cCharacterManager.eCharacterSets.STANDARD),
			(FatStore.CHARACTER_MORGAN_ITEM_ID, cCharacterManager.eCharacterSets.STANDARD),
			(FatStore.CHARACTER_JOHN_ITEM_ID, cCharacterManager.eCharacterSets.STANDARD),
			(FatStore.CHARACTER_TUMEN_ITEM_ID, cCharacterManager.eCharacterSets.AZTECS),
			(FatStore.CHARACTER_YAOTL_ITEM_ID, cCharacterManager.eCharacterSets.AZTECS),
			(FatStore.CHARACTER_QUAUHTLI_ITEM_ID, cCharacterManager.eCharacterSets.AZTECS),
			(FatStore.CHARACTER_ARUJ_ITEM_ID, cCharacterManager.eCharacterSets.ARABIANS),
			(FatStore.CHARACTER_NASIM_ITEM_ID, cCharacterManager.eCharacterSets.ARABIANS),
			(FatStore.CHARACTER_TURGUT_ITEM_ID, cCharacterManager.eCharacterSets.ARABIANS),
			(FatStore.CHARACTER_PASHA_ITEM_ID, cCharacterManager.eCharacterSets.ARABIANS),
			(FatStore.CHARACTER_GARFI_ITEM_ID, cCharacterManager.eCharacterSets.CATS),
			(FatStore.CHARACTER_MONTY_ITEM_ID, cCharacterManager.eCharacterSets.CATS),
			(FatStore.CHARACTER_GRUMPY_ITEM_ID, cCharacterManager.eCharacterSets.CATS),
			(FatStore.CHARACTER_MARU_ITEM_ID, cCharacterManager.eCharacterSets.CATS),
			(FatStore.CHARACTER_CHENG_ITEM_ID, cCharacterManager.eCharacterSets.ORIENTALS),
			(FatStore.CHARACTER_XINGBA_ITEM_ID, cCharacterManager.eCharacterSets.ORIENTALS),
			(FatStore.CHARACTER_KAGETAKA_ITEM_ID, cCharacterManager.eCharacterSets.ORIENTALS),
			(FatStore.CHARACTER_ZHI_ITEM_ID, cCharacterManager.eCharacterSets.ORIENTALS),
			(FatStore.CHARACTER_BARNACLE_ITEM_ID, cCharacterManager.eCharacterSets.ZOMBIES),
			(FatStore.CHARACTER_CORAL_ITEM_ID, cCharacterManager.eCharacterSets.ZOMBIES),
			(FatStore.CHARACTER_STARFISH_ITEM_ID, cCharacterManager.eCharacterSets.ZOMBIES),
			(FatStore.CHARACTER_SEAWEED_ITEM_ID, cCharacterManager.eCharacterSets.ZOMBIES),
			(FatStore.CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID, cCharacterManager.eCharacterSets.STANDARD),
			(FatStore.CHARACTER_CAPTAIN_MOCTEZUMA_ITEM_ID, cCharacterManager.eCharacterSets.AZTECS),
			(FatStore.CHARACTER_CAPTAIN_OSMAN_ITEM_ID, cCharacterManager.eCharacterSets.ARABIANS),
			(FatStore.CHARACTER_CAPTAIN_CALICOJACK_ITEM_ID, cCharacterManager.eCharacterSets.CATS),
			(FatStore.CHARACTER_CAPTAIN_AHPAK_ITEM_ID, cCharacterManager.eCharacterSets.ORIENTALS),
			(FatStore.CHARACTER_CAPTAIN_DAVYJONES_ITEM_ID, cCharacterManager.eCharacterSets.ZOMBIES),
		};

		/// <summary>
		/// Indexed by a set's integer value in BuildCharacterManager, so each eCharacterSets value
		/// below NUM_SETS needs a name here.
		/// </summary>
		static readonly string[] ms_SetNames = { "Default", "Pirates", "Aztec", "Arabian", "Feline", "Oriental", "Zombies" };

		/// <summary>
		/// The Main scene, in the order the managers register: those others' Awakes reach through
		/// cMasterManager first (game, tutorials, UI, input), then the rest.
		/// </summary>
		static void BuildMain()
		{
			// The indicator is made and hidden before the GameManager so it can be handed over as
			// m_HighScoreIndicator. Its text child is a world-space TextMeshPro, not a UI label.
			GameObject indicator = Build.Go("HighScoreIndicator");
			indicator.AddComponent<cHighScoreIndicator>();
			Build.Go("HighScoreText", indicator.transform, typeof(TextMeshPro));
			indicator.SetActive(false);

			GameObject game = Build.Go("GameManager");
			// The sailing and treasure-cave templates are built here and passed in, so the game
			// manager holds them from the moment it is added.
			Build.Add<cGameManager>(game, "m_DungeonEnvironment", eDungeonEnvironments.AZTEC, "m_HighScoreIndicator", indicator,
				"m_SailingTemplate", SailingTemplate(), "m_TreasureCaveTemplate", TreasureCaveTemplate());

			// The tutorial manager's object exists from here, but its tutorials are added only
			// after the character manager.
			GameObject tutorialManager = Build.Go("TutorialManager", null, typeof(cTutorialManager));

			GameObject ui = Build.Go("UIManager");
			Build.Add<cUIManager>(ui, "m_PageDrawOrder", PageDrawOrder());

			// EventSystem and StandaloneInputModule share the input manager's object. It is the
			// only EventSystem this scene makes, the one GameHost.Press takes through
			// EventSystem.current for its pointer events.
			GameObject input = Build.Go("InputManager", null, typeof(EventSystem), typeof(StandaloneInputModule));
			input.AddComponent<cInputManager>();

			Build.Go("StoreManager", null, typeof(cFatStoreManager));
			Build.Go("TweakablesManager", null, typeof(cTweakablesManager));
			Build.Go("CultureInfo", null, typeof(I2.Loc.AutoChangeCultureInfo));

			// The canvas draws through the UI camera in screen-space-camera mode, and the same
			// camera is handed to the camera manager.
			GameObject canvas = Build.Ui("UI", null, typeof(Canvas));
			Build.Add<CanvasScaler>(canvas, "referenceResolution", new Vector2(GameHost.ScreenWidth, GameHost.ScreenHeight));
			GameObject uiCamera = Build.Go("UICamera", null, typeof(Camera), typeof(cScreenShotHelper));
			canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
			canvas.GetComponent<Canvas>().worldCamera = uiCamera.GetComponent<Camera>();
			Build.Add<cCameraManager>(Build.Go("CameraManager"), "m_UICamera", uiCamera.GetComponent<Camera>());

			// The tutorial dungeon runs its three tutorial sets between START and END, spawns 3
			// coins and has an XMTS amount of 1.
			Build.Add<cDifficultyManager>(Build.Go("DifficultyManager"), "m_DifficultyLevels", DifficultyLevels(),
				"m_TutorialDungeonDifficulty", Dungeon(new[] { cDungeon_Set.eDifficulty.PRE_START, cDungeon_Set.eDifficulty.START,
					cDungeon_Set.eDifficulty.TUTORIAL_01, cDungeon_Set.eDifficulty.TUTORIAL_02, cDungeon_Set.eDifficulty.TUTORIAL_03, cDungeon_Set.eDifficulty.END }, 3, 1));

			// Must stay ahead of BuildTutorials, since the tutorials' Awakes read the character
			// manager.
			BuildCharacterManager();
			BuildTutorials(tutorialManager.GetComponent<cTutorialManager>());
			Build.Add<cShipManager>(Build.Go("ShipManager"), "m_ShipPrefabs", ShipPrefabs());
			Build.Add<cVOManager>(Build.Go("VOManager"), "m_VODatas", VODatas());
			Build.Add<cCurrencyInfoManager>(Build.Go("CurrencyInfoManager"), "m_CurrencyInfos", CurrencyInfos());
			BuildFreeGiftManager();
			Build.Go("LifeTimeSpadesPopupManager", null, typeof(cLifeTimeSpadesPopupManager));

			Build.Go("AudioListener", null, typeof(AudioListener));
			BuildAudioManager();

			GameObject analytics = Build.Go("AnalyticsManager", null, typeof(AnalyticsInterface));
			Build.Add<cAnalyticsManager>(analytics, "m_Interface", analytics.GetComponent<AnalyticsInterface>());

			// The zombie list names the four zombie-set characters of ms_Characters.
			Build.Add<cXMTSManager>(Build.Go("XMTSManager"), "m_Rewards", XMTSRewards(), "m_Zombies", new List<cXMTS_Zombie>
			{
				new cXMTS_Zombie { m_SoomlaID = FatStore.CHARACTER_BARNACLE_ITEM_ID },
				new cXMTS_Zombie { m_SoomlaID = FatStore.CHARACTER_CORAL_ITEM_ID },
				new cXMTS_Zombie { m_SoomlaID = FatStore.CHARACTER_STARFISH_ITEM_ID },
				new cXMTS_Zombie { m_SoomlaID = FatStore.CHARACTER_SEAWEED_ITEM_ID },
			});
			Build.Go("FreeGemsManager", null, typeof(cFreeGemsManager));
			Build.Go("VideoAdsManager", null, typeof(cVideoAdsManager));

			// A single leaderboard entry, global and all-time.
			Build.Add<cGoogleServicesManager>(Build.Go("SocialManager"), "m_Leaderboards", new List<cGoogleServicesLeaderboard>
			{
				new cGoogleServicesLeaderboard { m_Name = "leaderboard_main", m_LinkToLeaderboardName = "Main",
					m_PlayerScope = cNativeSocialManager.eLeaderboardPlayerScope.GLOBAL, m_TimeScope = cNativeSocialManager.eLeaderboardTimeScope.ALL_TIME },
			});

			GameObject notifications = Build.Go("NotificationManager");
			// The rules, the user notification manager and the free-gift notification share one
			// object. The three free-gift options are paths of the form
			// Notification/FreeGiftOptionN.
			Build.Add<cLocalNotificationRules>(notifications, "m_GiftsBetweenRequests", new int[] { 3, 1 });
			notifications.AddComponent<cUserNotificationManager>();
			Build.Add<cLocalNotificationFreeGift>(notifications, "m_NotificationOptions",
				new string[] { "Notification/FreeGiftOption1", "Notification/FreeGiftOption2", "Notification/FreeGiftOption3" });

			Build.Go("RemoteDataManager", null, typeof(cRemoteDataManager));
			Build.Go("BackButtonManager", null, typeof(cUIBackButtonManager));

			BuildScreenshotTool();
		}

		/// <summary>
		/// The Resources the code loads by path.
		/// </summary>
		static void RegisterResources()
		{
			// Each registration hands over a factory rather than a built object; the pages come
			// first, then the dungeon resources.
			RegisterPages();
			RegisterDungeonResources();

			// The lists are rebuilt from the same enums the audio manager receives, so each
			// filePath it asks for has a clip.
			foreach (cAudioManager.cSoundClipInfo info in SoundInfos())
			{
				// Voice-over clips, whose sound names start with VO_, get 1.5 seconds and other
				// effects 0.5. Music gets 60 and ambience 20.
				float length = info.sound.ToString().StartsWith("VO_") ? 1.5f : 0.5f;
				RegisterClip(info.filePath, length);
			}
			foreach (cAudioManager.cMusicClipInfo info in MusicInfos())
			{
				RegisterClip(info.filePath, 60f);
			}
			foreach (cAudioManager.cAmbientClipInfo info in AmbientInfos())
			{
				RegisterClip(info.filePath, 20f);
			}

			foreach (string currency in new[] { "Coins", "Spades", "Maps", "Points" })
			{
				// Example: "Fonts/CoinsFontMaterial". path is declared inside the loop, so each
				// factory captures its own name.
				string path = "Fonts/" + currency + "FontMaterial";
				Engine.RegisterResource(path, () => FontMaterial(path));
			}
			Engine.RegisterResource("ShaderVariants", () => new ShaderVariantCollection { name = "ShaderVariants" });
		}

		static void RegisterClip(string path, float length)
		{
			// The clip is named after the last path segment: "Audio/SFX/BUTTON_PRESS" gives
			// "BUTTON_PRESS". A path without "/" keeps its whole text, as LastIndexOf returns -1
			// and the substring starts at 0.
			Engine.RegisterResource(path, () => new AudioClip(path.Substring(path.LastIndexOf('/') + 1), length));
		}

		static Material FontMaterial(string name)
		{
			// Every font material uses TextMeshPro's distance field shader and differs only by
			// name.
			Material material = new Material(Shader.Find("TextMeshPro/Distance Field"));
			material.name = name;
			return material;
		}

		//---------------------------------------------------------------------
		// Tutorials
		//---------------------------------------------------------------------
		/// <summary>
		/// The eight tutorials, on an object of their own: their Awakes read the character and tweakables managers.
		/// </summary>
		static void BuildTutorials(cTutorialManager manager)
		{
			GameObject go = Build.Go("Tutorials", manager.transform);
			// Sized by TUTORIAL_COUNT and filled by enum index, so each tutorial sits in the slot
			// of its own eTutorialIndex. All eight components share the one "Tutorials" child of
			// the manager.
			cTutorial[] tutorials = new cTutorial[(int)cTutorialManager.eTutorialIndex.TUTORIAL_COUNT];
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON] = go.AddComponent<cDungeonTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_TREASURE_CAVE] = go.AddComponent<cTreasureCaveTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_SAILING] = go.AddComponent<cSailingTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT] = go.AddComponent<cFreeGiftTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT] = go.AddComponent<cCharacterSelectTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_SKELETON] = go.AddComponent<cSkeletonTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_SPADES] = go.AddComponent<cSpadesTutorial>();
			tutorials[(int)cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN] = go.AddComponent<cCaptainsTutorial>();

			// The dungeon tutorial gates the rest; the captain is skipped while none is affordable.
			Build.Set(manager, "m_Tutorials", tutorials, "m_TitleScreenTutorialOrder", new cTutorialManager.eTutorialIndex[]
			{
				cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON,
				cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT,
				cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT,
				cTutorialManager.eTutorialIndex.TUTORIAL_CAPTAIN,
				cTutorialManager.eTutorialIndex.TUTORIAL_SPADES,
			});
		}

		//---------------------------------------------------------------------
		// Difficulty
		//---------------------------------------------------------------------
		static List<cDifficultyLevel> DifficultyLevels()
		{
			List<cDifficultyLevel> levels = new List<cDifficultyLevel>();
			cDungeon_Set.eDifficulty[][] courses =
			{
				new[] { cDungeon_Set.eDifficulty.PRE_START, cDungeon_Set.eDifficulty.START, cDungeon_Set.eDifficulty.VERY_EASY, cDungeon_Set.eDifficulty.EASY, cDungeon_Set.eDifficulty.END },
				new[] { cDungeon_Set.eDifficulty.PRE_START, cDungeon_Set.eDifficulty.START, cDungeon_Set.eDifficulty.EASY, cDungeon_Set.eDifficulty.MEDIUM, cDungeon_Set.eDifficulty.END },
				new[] { cDungeon_Set.eDifficulty.PRE_START, cDungeon_Set.eDifficulty.START, cDungeon_Set.eDifficulty.MEDIUM, cDungeon_Set.eDifficulty.HARD, cDungeon_Set.eDifficulty.END },
			};
			// One level per course, each a step harder than the last.
			for (int i = 0; i < courses.Length; i++)
			{
				cSailingDifficultyInfo sailing = new cSailingDifficultyInfo();
				// Sailing values grow linearly with the level index. At i = 2 the level lasts 30,
				// the player speed is 8, there are 6 pick-ups, obstacles move at 1.2 times speed
				// and 1.0 obstacles spawn per row. Only the cannonball weight changes: 1, 2, 3.
				sailing.m_LevelTime = 20f + 5f * i;
				sailing.m_PlayerSpeed = 6f + i;
				sailing.m_PickUpCount = 4 + i;
				sailing.m_ObstacleSpeedModfier = 1f + 0.1f * i;
				sailing.m_ObstaclesSpawnPerRow = 0.5f + 0.25f * i;
				// ROCK, CANNONBALL, KRAKEN, VERTICAL_SHIP, HORIZONTAL_SHIP (no hit case), DEBRIS
				sailing.m_ObstacleChances = new int[] { 4, 1 + i, 1, 1, 0, 2 };

				cDifficultyLevel level = new cDifficultyLevel();
				// Coins are 5 + 2i (5, 7, 9). The XMTS amount is 1 + i / 2 in integer division (1,
				// 1, 2).
				level.m_DungeonDifficulty = Dungeon(courses[i], 5 + 2 * i, 1 + i / 2);
				level.m_SailingDifficulty = sailing;
				levels.Add(level);
			}
			return levels;
		}

		static cDungeonDifficultyInfo Dungeon(cDungeon_Set.eDifficulty[] course, int coins, int xmts)
		{
			cDungeonReward reward = new cDungeonReward();
			// The three reward chances sum to 1.0: 0.5 coins, 0.2 score and 0.3 map fragments.
			// Coin rewards range from 10 to 25.
			reward.m_CoinsChance = 0.5f;
			reward.m_ScoreChance = 0.2f;
			reward.m_MapFragmentsChance = 0.3f;
			reward.m_CoinRange = new Vector2(10f, 25f);
			// Each Chances call lists amount and weight pairs. Scores are 25 or 50 at equal
			// weight. The first two map-fragment tables give one fragment three times as often as
			// two, and the last always gives one.
			reward.m_Scores = Chances(25, 1f, 50, 1f);
			reward.m_MapFragmentsWhenZero = Chances(1, 3f, 2, 1f);
			reward.m_MapFragmentsWhenOne = Chances(1, 3f, 2, 1f);
			reward.m_MapFragmentsWhenTwo = Chances(1, 1f);

			cDungeonDifficultyInfo info = new cDungeonDifficultyInfo();
			info.m_SetDifficulties = new List<cDungeon_Set.eDifficulty>(course);
			info.m_CoinSpawnAmount = coins;
			info.m_XMTSAmount = xmts;
			info.m_Reward = reward;
			return info;
		}

		static List<cDungeonRewardChance> Chances(params float[] amountChance)
		{
			List<cDungeonRewardChance> list = new List<cDungeonRewardChance>();
			// Reads amount and weight pairs, truncating amounts to int. A trailing odd value is
			// dropped, so Chances(1, 3f, 2) yields a single entry.
			for (int i = 0; i + 1 < amountChance.Length; i += 2)
			{
				list.Add(new cDungeonRewardChance { m_Amount = (int)amountChance[i], m_Chance = amountChance[i + 1] });
			}
			return list;
		}

		//---------------------------------------------------------------------
		// Characters
		//---------------------------------------------------------------------
		static void BuildCharacterManager()
		{
			List<cCharacterManager.cCharacterItem> characters = new List<cCharacterManager.cCharacterItem>();
			// Items keep the ms_Characters order.
			foreach ((string id, cCharacterManager.eCharacterSets set) in ms_Characters)
			{
				// The display name is the text after the ID's last underscore with its first
				// letter upper-cased, so an ID ending "_abc" gives "Abc". An ID with no underscore
				// is used whole.
				string name = id.Substring(id.LastIndexOf('_') + 1);
				cCharacterManager.cCharacterItem item = new cCharacterManager.cCharacterItem();
				item.m_SoomlaID = id;
				item.m_Set = set;
				item.m_Name = char.ToUpperInvariant(name[0]) + name.Substring(1);
				item.m_CharacterPrefab = CharacterPrefab(id);
				characters.Add(item);
			}

			List<cCharacterManager.cSetDetails> sets = new List<cCharacterManager.cSetDetails>();
			// One details entry per set value from STANDARD up to NUM_SETS. The font material is
			// made directly under the path its set name gives, e.g. "Fonts/AztecFontMaterial", not
			// loaded from Resources.
			for (cCharacterManager.eCharacterSets set = cCharacterManager.eCharacterSets.STANDARD; set < cCharacterManager.eCharacterSets.NUM_SETS; set++)
			{
				cCharacterManager.cSetDetails details = new cCharacterManager.cSetDetails();
				details.m_Set = set;
				details.m_Name = ms_SetNames[(int)set];
				details.m_FontMaterial = FontMaterial("Fonts/" + ms_SetNames[(int)set] + "FontMaterial");
				details.m_TextGradient = new TMP_ColorGradient(Color.white);
				sets.Add(details);
			}

			// One skeleton entry, whose prefab is the cave skeleton built below.
			Build.Add<cCharacterManager>(Build.Go("CharacterManager"), "m_Characters", characters, "m_SetDetails", sets,
				"m_Skeletons", new List<cCharacterManager.cSkeletonItem> { new cCharacterManager.cSkeletonItem { m_Prefab = SkeletonPrefab() } });
		}

		/// <summary>
		/// The cave's prize carrier: its carry clip closes the middle chest and throws, by animation events.
		/// </summary>
		static GameObject SkeletonPrefab()
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController("Skeleton");
			controller.AddState("Idle", 1f, true);
			// The carry state lasts 2 seconds, fires CloseChest at 1.0 and Throw at 1.4, then
			// returns to Idle. The trigger that enters it is spelt "Treasure_cave_skeleton" with a
			// lower-case c, and callers must set that exact name.
			controller.AddState("Treasure_Cave_skeleton", 2f, false, "Idle").AddEvent(1f, "CloseChest").AddEvent(1.4f, "Throw");
			controller.AddTrigger("Treasure_cave_skeleton", "Treasure_Cave_skeleton");

			// Only the skeleton object is made between BeginAsset and EndAsset; the controller
			// made before them is plain data handed to its Animator.
			Engine.BeginAsset();
			GameObject skeleton = Build.Go("Skeleton", null, typeof(Animator), typeof(cSkeletonAnimEvents));
			skeleton.GetComponent<Animator>().runtimeAnimatorController = controller;
			Engine.EndAsset();
			return skeleton;
		}

		//---------------------------------------------------------------------
		// Audio and voice-over
		//---------------------------------------------------------------------
		static void BuildAudioManager()
		{
			Build.Add<cAudioManager>(Build.Go("AudioManager"), "m_SoundsList", SoundInfos(), "m_MusicList", MusicInfos(), "m_AmbientList", AmbientInfos());
		}

		static List<cAudioManager.cSoundClipInfo> SoundInfos()
		{
			List<cAudioManager.cSoundClipInfo> list = new List<cAudioManager.cSoundClipInfo>();
			// Starts at BUTTON_PRESS and stops before COUNT, giving every value in between a path
			// such as "Audio/SFX/BUTTON_PRESS".
			for (cAudioManager.eSound sound = cAudioManager.eSound.BUTTON_PRESS; sound < cAudioManager.eSound.COUNT; sound++)
			{
				cAudioManager.cSoundClipInfo info = new cAudioManager.cSoundClipInfo();
				info.name = sound.ToString();
				info.sound = sound;
				info.filePath = "Audio/SFX/" + sound;
				// UI sounds are every sound whose name starts with BUTTON_, plus SCORE_COUNTUP.
				info.UISound = sound.ToString().StartsWith("BUTTON_") || sound == cAudioManager.eSound.SCORE_COUNTUP;
				list.Add(info);
			}
			return list;
		}

		static List<cAudioManager.cMusicClipInfo> MusicInfos()
		{
			List<cAudioManager.cMusicClipInfo> list = new List<cAudioManager.cMusicClipInfo>();
			for (cAudioManager.eMusic music = cAudioManager.eMusic.MAIN_MENU; music < cAudioManager.eMusic.COUNT; music++)
			{
				// Every music entry loops; the ambient entries below leave looped unset.
				list.Add(new cAudioManager.cMusicClipInfo { name = music.ToString(), music = music, filePath = "Audio/Music/" + music, looped = true });
			}
			return list;
		}

		static List<cAudioManager.cAmbientClipInfo> AmbientInfos()
		{
			List<cAudioManager.cAmbientClipInfo> list = new List<cAudioManager.cAmbientClipInfo>();
			for (cAudioManager.eAmbient ambient = cAudioManager.eAmbient.CAVE; ambient < cAudioManager.eAmbient.COUNT; ambient++)
			{
				list.Add(new cAudioManager.cAmbientClipInfo { name = ambient.ToString(), ambient = ambient, filePath = "Audio/Ambient/" + ambient });
			}
			return list;
		}

		/// <summary>Each voice-over type with its first clip and how many consecutive variants follow.</summary>
		static List<cVOData> VODatas()
		{
			(cVOManager.eType, cAudioManager.eSound, int)[] lines =
			{
				(cVOManager.eType.TITLE_SCREEN, cAudioManager.eSound.VO_TITLE_SCREEN, 1),
				(cVOManager.eType.GIFT_CLAIMED, cAudioManager.eSound.VO_GIFT_CLAIMED_GENTLEMAN, 3),
				(cVOManager.eType.CHARACTER_UNLOCKED, cAudioManager.eSound.VO_CU_AHOY_MATEY, 3),
				(cVOManager.eType.PIRATE_LORD_LAUGH, cAudioManager.eSound.VO_PIRATE_LORD_LAUGH, 1),
				(cVOManager.eType.DUPLICATE_CHARACTER, cAudioManager.eSound.VO_DUP_CHARACTER, 1),
				(cVOManager.eType.GACHA_FAIL, cAudioManager.eSound.VO_GACHA_FAIL, 1),
				(cVOManager.eType.GAME_START, cAudioManager.eSound.VO_GAME_START_AVAST, 3),
				(cVOManager.eType.TREASURE_DIG, cAudioManager.eSound.VO_TREASURE_DIG_TREASURE, 3),
				(cVOManager.eType.GAME_OVER, cAudioManager.eSound.VO_GAME_OVER_TIMBERS, 3),
				(cVOManager.eType.STAGE_COMPLETE, cAudioManager.eSound.VO_STAGE_COMPLETE_YOHO, 3),
				(cVOManager.eType.SAILING_COMPLETE, cAudioManager.eSound.VO_SAILING_COMPLETE_LAND, 1),
				(cVOManager.eType.START_SAILING, cAudioManager.eSound.VO_START_SAILING, 1),
				(cVOManager.eType.OPEN_TREASURE_CHEST, cAudioManager.eSound.VO_OPENING_TREASURE_CHEST, 1),
				(cVOManager.eType.OCCASIONAL_DEATH, cAudioManager.eSound.VO_OCCASIONAL_DEATH_BISCUIT, 2),
				(cVOManager.eType.OCCASIONAL_HAZARD, cAudioManager.eSound.VO_OCCASIONAL_HAZARD, 1),
			};
			List<cVOData> list = new List<cVOData>();
			foreach ((cVOManager.eType type, cAudioManager.eSound start, int variants) in lines)
			{
				list.Add(new cVOData { m_Type = type, m_StartSound = start, m_Variants = variants });
			}
			return list;
		}

		//---------------------------------------------------------------------
		// Currencies, free gift, dig rewards
		//---------------------------------------------------------------------
		static cCurrencyInfoManager.cCurrencyInfo[] CurrencyInfos()
		{
			// terms and colours are parallel arrays in the order coins, spades, maps, points, so a
			// colour's index must match its term's.
			string[] terms = { "UI_Currency/FontMaterial_Coins", "UI_Currency/FontMaterial_Spades", "UI_Currency/FontMaterial_Maps", "UI_Currency/FontMaterial_Points" };
			Color[] colours = { new Color(1f, 0.85f, 0.2f), new Color(0.7f, 0.7f, 0.75f), new Color(0.9f, 0.75f, 0.5f), Color.white };
			cCurrencyInfoManager.cCurrencyInfo[] infos = new cCurrencyInfoManager.cCurrencyInfo[terms.Length];
			for (int i = 0; i < terms.Length; i++)
			{
				infos[i] = new cCurrencyInfoManager.cCurrencyInfo();
				infos[i].m_FontMaterialKey = terms[i];
				infos[i].m_TextGradient = new TMP_ColorGradient(colours[i]);
			}
			return infos;
		}

		static void BuildFreeGiftManager()
		{
			// Type weights 6, 3 and 1 sum to 10. Within each type, GiftItems pairs item weights
			// with amounts.
			cFreeGiftManager.cFreeGiftTypes coins = new cFreeGiftManager.cFreeGiftTypes { m_Weighting = 6, m_SoomlaID = FatStore.COINS_CURRENCY_ITEM_ID,
				m_Items = GiftItems(3, 20, 2, 40, 1, 80) };
			cFreeGiftManager.cFreeGiftTypes spades = new cFreeGiftManager.cFreeGiftTypes { m_Weighting = 3, m_SoomlaID = FatStore.SPADES_CURRENCY_ITEM_ID,
				m_Items = GiftItems(3, 1, 1, 2) };
			cFreeGiftManager.cFreeGiftTypes maps = new cFreeGiftManager.cFreeGiftTypes { m_Weighting = 1, m_SoomlaID = FatStore.MAPS_CURRENCY_ITEM_ID,
				m_Items = GiftItems(3, 1, 1, 2) };

			// The first gift is forced to type index 0, the coins, and item index 1, the 40-coin
			// entry. The second gift is forced to item index 0.
			Build.Add<cFreeGiftManager>(Build.Go("FreeGiftManager"),
				"m_FreeGiftTimeIntervals", new int[] { 300, 900, 1800, 3600 },
				"m_FreeGiftTypes", new cFreeGiftManager.cFreeGiftTypes[] { coins, spades, maps },
				"m_ForceTypeIndexOnFirstGift", 0, "m_ForceItemIndexOnFirstGift", 1, "m_ForceItemIndexOnSecondGift", 0);
		}

		static cFreeGiftManager.cFreeGiftItems[] GiftItems(params int[] weightAmount)
		{
			// Half the argument count, rounded down: GiftItems(3, 1, 1, 2) gives weight 3 for an
			// amount of 1 and weight 1 for an amount of 2.
			cFreeGiftManager.cFreeGiftItems[] items = new cFreeGiftManager.cFreeGiftItems[weightAmount.Length / 2];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new cFreeGiftManager.cFreeGiftItems { m_Weighting = weightAmount[i * 2], m_Amount = weightAmount[i * 2 + 1] };
			}
			return items;
		}

		/// <summary>One entry per cXMTSManager.eRewardType: COINS, MAP, SCORE, ZOMBIE.</summary>
		static cXMTSReward[] XMTSRewards()
		{
			// The reward chances 50, 25, 20 and 5 sum to 100. Within coins, 15 has twice the
			// weight of 30.
			return new cXMTSReward[]
			{
				new cXMTSReward { m_Chance = 50, m_Infos = new[] { new cXMTS_Chance { m_Amount = 15, m_Chance = 2 }, new cXMTS_Chance { m_Amount = 30, m_Chance = 1 } } },
				new cXMTSReward { m_Chance = 25, m_Infos = new[] { new cXMTS_Chance { m_Amount = 1, m_Chance = 1 } } },
				new cXMTSReward { m_Chance = 20, m_Infos = new[] { new cXMTS_Chance { m_Amount = 10, m_Chance = 1 }, new cXMTS_Chance { m_Amount = 25, m_Chance = 1 } } },
				new cXMTSReward { m_Chance = 5, m_Infos = new[] { new cXMTS_Chance { m_Amount = 1, m_Chance = 1 } } },
			};
		}
	}
}
