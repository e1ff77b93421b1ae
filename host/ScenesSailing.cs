/*
 * Builds, in code, the sailing voyage prefab, one player ship per character set, the treasure-cave
 * prefab and the screenshot demo setup, all from the shared Build helpers. Build.Go makes a named
 * object under an optional parent with the listed component types, and Build.Add or Build.Set
 * write fields by name from alternating name/value pairs. The private helpers at the bottom
 * compose each other: ObstacleRoot and Animated make the obstacle body and its animated child,
 * ShipModel serves both enemy and player ships, and Model and Material give every visual a fresh
 * empty mesh and a Standard-shader material. Each prefab builder brackets its work with
 * Engine.BeginAsset and Engine.EndAsset and returns the root.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using STool;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The voyage and treasure-cave prefabs cGameManager clones, the ship of each character set, and the
	/// screenshot tool beside Main.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// The voyage prefab. Its managers Awake in creation order: the sea first (the obstacle and pickup managers
		/// read it), cSailing_Manager last (its OnEnable starts the voyage with the others).
		/// </summary>
		internal static GameObject SailingTemplate()
		{
			Engine.BeginAsset();
			GameObject root = Build.Go("Sailing");

			GameObject sea = Build.Go("Sea", root.transform);
			// The start chunk, six numbered repeatable chunks and the end chunk go under Sea in
			// that order, so they are created as its children in that order.
			cSailing_SeaChunk start = SeaChunk("Chunk_Start", sea.transform, cSailing_SeaManager.eChunkType.CHUNK_START);
			cSailing_SeaChunk[] repeatable = new cSailing_SeaChunk[6];
			for (int i = 0; i < repeatable.Length; i++)
			{
				repeatable[i] = SeaChunk("Chunk_" + (i + 1), sea.transform, cSailing_SeaManager.eChunkType.CHUNK_REPEATABLE);
			}
			cSailing_SeaChunk end = SeaChunk("Chunk_End", sea.transform, cSailing_SeaManager.eChunkType.CHUNK_END);
			// The finish line is a child of the end chunk, so it moves with that chunk. Box gives
			// it a 12 x 2 x 1 trigger whose center is lifted to y = 1, so it spans y 0 to 2 above
			// the chunk.
			GameObject finish = Build.Go("FinishLine", end.transform);
			finish.layer = 21;
			Box(finish, new Vector3(12f, 2f, 1f));
			// The chunk fields passed here are the same objects created above, so the manager
			// holds references to the Sea children rather than to separate copies.
			Build.Add<cSailing_SeaManager>(sea, "m_StartChunk", start, "m_EndChunk", end, "m_RepeatableChunks", repeatable,
				"m_SpawnThingsZPos", 30f, "m_ScreenMaxSize", 28f);

			GameObject player = Build.Go("Player", root.transform);
			GameObject boat = Build.Go("Boat", player.transform);
			Build.Add<cSailing_PlayerManager>(player, "m_Boat", boat, "m_LaneChangeCurve", Build.Curve(0f, 0f, 1f, 1f), "m_fPointsUnitDistance", 0.22222222f);

			GameObject obstacles = Build.Go("Obstacles", root.transform);
			// Build.Add returns the component, so the obstacle list can be assigned directly to
			// the field once all entries are filled in.
			cSailing_ObstacleManager obstacleManager = Build.Add<cSailing_ObstacleManager>(obstacles, "m_fResurrectionDistance", 5f, "m_RowDistance", 3f);
			// The array is sized by COUNT and filled by casting each type to its index. The first
			// argument of each ObstacleInfo call becomes that type's m_MaxAmount.
			cObstacleInfo[] infos = new cObstacleInfo[(int)cSailing_ObstacleManager.eObstacleType.COUNT];
			infos[(int)cSailing_ObstacleManager.eObstacleType.ROCK] = ObstacleInfo(3, Obstacle<cSailing_Obstacle_Rock>("Rock", cSailing_ObstacleManager.eObstacleType.ROCK, 25));
			GameObject cannonBall = Obstacle<cSailing_Obstacle_CannonBall>("CannonBall", cSailing_ObstacleManager.eObstacleType.CANNONBALL, 22);
			// The cannonball is the only obstacle with a trail. A TrailRenderer child with a 0.3 s
			// time is added before cTrailObject goes on the cannonball itself.
			Build.Add<TrailRenderer>(Build.Go("Trail", cannonBall.transform), "time", 0.3f);
			cannonBall.AddComponent<cTrailObject>();
			infos[(int)cSailing_ObstacleManager.eObstacleType.CANNONBALL] = ObstacleInfo(3, cannonBall);
			infos[(int)cSailing_ObstacleManager.eObstacleType.KRAKEN] = ObstacleInfo(2, Kraken());
			infos[(int)cSailing_ObstacleManager.eObstacleType.VERTICAL_SHIP] = ObstacleInfo(2, EnemyShip<cSailing_Obstacle_VerticalEnemyShip>("VerticalShip", cSailing_ObstacleManager.eObstacleType.VERTICAL_SHIP));
			infos[(int)cSailing_ObstacleManager.eObstacleType.HORIZONTAL_SHIP] = ObstacleInfo(2, EnemyShip<cSailing_Obstacle_HorizontalEnemyShip>("HorizontalShip", cSailing_ObstacleManager.eObstacleType.HORIZONTAL_SHIP));
			infos[(int)cSailing_ObstacleManager.eObstacleType.DEBRIS] = ObstacleInfo(3, Obstacle<cSailing_Obstacle_Debris>("Debris", cSailing_ObstacleManager.eObstacleType.DEBRIS, 19));
			obstacleManager.m_ObstacleInfos = infos;

			GameObject pickups = Build.Go("Pickups", root.transform);
			// Like the obstacles, pickup entries are indexed by the enum. The two chances are 70
			// for points and 30 for coins, which add up to 100.
			cSailingPickupInfo[] pickupInfos = new cSailingPickupInfo[(int)cSailing_PickupManager.ePickupType.COUNT];
			pickupInfos[(int)cSailing_PickupManager.ePickupType.POINTS] = new cSailingPickupInfo { m_Prefab = Pickup<cSailing_Pickup_Points>("PointsPickup"), m_MaxAmount = 3, m_Chance = 70 };
			pickupInfos[(int)cSailing_PickupManager.ePickupType.COINS] = new cSailingPickupInfo { m_Prefab = Pickup<cSailing_Pickup_Coins>("CoinsPickup"), m_MaxAmount = 3, m_Chance = 30 };
			Build.Add<cSailing_PickupManager>(pickups, "m_PickupInfos", pickupInfos);

			Build.Add<cSailing_InputManager>(Build.Go("Input", root.transform), "m_MinSwipeDistance", 50);

			GameObject cameraManager = Build.Go("CameraManager", root.transform);
			// The camera object gets a Camera component through Build.Go's type list, and that
			// component is read back immediately so the manager can receive it.
			GameObject camera = Build.Go("SailingCamera", cameraManager.transform, typeof(Camera));
			Build.Add<cSailing_CameraManager>(cameraManager, "m_Camera", camera.GetComponent<Camera>());

			// The voyage's own effect pool (the coin pickup's); the dungeon's goes with its scene.
			GameObject effect = Build.Go("CoinPickupEffect", null, typeof(ParticleSystem));
			Build.Add<cEffectType>(effect, "m_Type", eEffectTypes.EFFECT_TYPE_COIN_PICKUP);
			// One coin-pickup effect listed with three copies. The effect object itself is built
			// with a null parent, unlike the Effects holder, which sits under the root.
			Build.Add<cEffectManager>(Build.Go("Effects", root.transform), "m_Effects", new List<cDungeonEffect>
			{
				new cDungeonEffect { m_Effect = effect, m_Copies = 3 },
			});

			// cSailing_Manager is added by Build.Go's type list on the last child, after every
			// other manager and its fields are in place.
			Build.Go("SailingManager", root.transform, typeof(cSailing_Manager));
			Engine.EndAsset();
			return root;
		}

		/// <summary>One ship prefab per cCharacterManager.eCharacterSets value below NUM_SETS, DEFAULT first.</summary>
		internal static GameObject[] ShipPrefabs()
		{
			// The array length is NUM_SETS, and index i is cast back to the enum. The name
			// therefore uses the enum member's name, for example "Ship_" followed by the name of
			// member 0.
			GameObject[] ships = new GameObject[(int)cCharacterManager.eCharacterSets.NUM_SETS];
			// All ships are built inside one BeginAsset/EndAsset bracket, not one bracket per
			// ship.
			Engine.BeginAsset();
			for (int i = 0; i < ships.Length; i++)
			{
				ships[i] = PlayerShip("Ship_" + (cCharacterManager.eCharacterSets)i);
			}
			Engine.EndAsset();
			return ships;
		}

		/// <summary>
		/// The cave prefab: three chests on layers 27-29 side by side before its camera (at 19%, 50% and 81% of the
		/// screen's width, mid-height), the pirate lord, and holders for the skeleton, prize and player it fills.
		/// </summary>
		internal static GameObject TreasureCaveTemplate()
		{
			Engine.BeginAsset();
			GameObject root = Build.Go("TreasureCave");

			GameObject cameraGo = Build.Go("CaveCamera", root.transform, typeof(Camera));
			// The camera sits 10 units behind the root and 0.5 up, facing the chests, which are at
			// the root's depth.
			cameraGo.transform.localPosition = new Vector3(0f, 0.5f, -10f);
			Camera camera = cameraGo.GetComponent<Camera>();

			// Laugh, shuffle, happy and sad each return to the looping idle state when they end.
			// Only shuffle, happy and sad have triggers, so laugh is never reached through a
			// trigger defined here.
			RuntimeAnimatorController lord = new RuntimeAnimatorController("PirateLord");
			lord.AddState("pirate_lord_laugh", 1.5f, false, "pirate_lord_idle");
			lord.AddState("pirate_lord_idle", 2f, true);
			lord.AddState("pirate_lord_shuffle", 2.5f, false, "pirate_lord_idle");
			lord.AddState("pirate_lord_happy", 2f, false, "pirate_lord_idle");
			lord.AddState("pirate_lord_sad", 2f, false, "pirate_lord_idle");
			lord.AddTrigger("Shuffle", "pirate_lord_shuffle");
			lord.AddTrigger("Happy", "pirate_lord_happy");
			lord.AddTrigger("Sad", "pirate_lord_sad");
			GameObject pirateLord = Build.Go("PirateLord", root.transform);
			pirateLord.transform.localPosition = new Vector3(0f, 0f, 5f);
			Build.Add<Animator>(pirateLord, "m_Controller", lord);

			GameObject prize = Build.Go("PrizeHolder", root.transform);
			prize.transform.localPosition = new Vector3(0f, 1f, 1f);
			GameObject skeleton = Build.Go("SkeletonHolder", root.transform);
			skeleton.transform.localPosition = new Vector3(-3f, 0f, 1.5f);
			GameObject playerHolder = Build.Go("PlayerHolder", root.transform);
			playerHolder.transform.localPosition = new Vector3(3f, 0f, 1f);
			// The player holder starts inactive, and the manager receives it in that state.
			playerHolder.SetActive(false);

			GameObject chests = Build.Go("Chests", root.transform);
			// The Chests parent carries the shared shuffle clip, which runs 2.5 s like the lord's
			// shuffle state, and a looping idle. Each chest carries its own open and close clips
			// on a separate Animation.
			Animation chestsAnim = chests.AddComponent<Animation>();
			chestsAnim.AddClip("TreasureCave_chest_shuffle", 2.5f);
			chestsAnim.AddClip("TreasureCave_chest_idle", 1f, true);
			cTreasureCave_Chest[] chestList = new cTreasureCave_Chest[3];
			for (int i = 0; i < chestList.Length; i++)
			{
				GameObject chest = Build.Go("Chest_" + i, chests.transform);
				// Worked values: chest 0 gets layer 27 and x = -2, chest 1 gets layer 28 and x =
				// 0, and chest 2 gets layer 29 and x = 2, so each chest has its own layer.
				chest.layer = 27 + i;
				chest.transform.localPosition = new Vector3(2f * (i - 1), 0f, 0f);
				// This collider is not made with Box, so it is not a trigger. It is 1.5 x 2 x 1
				// and its center is raised 0.5.
				BoxCollider box = chest.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, 0.5f, 0f);
				box.size = new Vector3(1.5f, 2f, 1f);
				Animation lid = chest.AddComponent<Animation>();
				lid.AddClip("TreasureCave_chest_open", 0.5f);
				lid.AddClip("TreasureCave_chest_close", 0.5f);
				chestList[i] = Build.Add<cTreasureCave_Chest>(chest, "m_Animation", lid,
					"m_WinEffects", Build.Go("WinEffects", chest.transform), "m_LossEffects", Build.Go("LossEffects", chest.transform));
			}

			// The manager goes on the root and gets the camera, the lord's Animator, the three
			// holders, the shared chest animation, the chest list and its tuning numbers.
			Build.Add<cTreasureCaveManager>(root, "m_Camera", camera, "m_PirateLordAnimator", pirateLord.GetComponent<Animator>(),
				"m_PrizeHolder", prize, "m_SkeletonHolder", skeleton, "m_PlayerHolder", playerHolder, "m_ChestsAnim", chestsAnim,
				"m_Chests", chestList, "m_ChanceToUnlockCharacter", 33f, "m_ChanceToUnlockCharacterAfterVideo", 50f,
				"m_NumberOfDuplicatesBeforeUnique", 5f, "m_NumberOfFailsBeforeForceSuccess", 5f, "m_ChestLandingDelay", 2f);
			// The input component receives the same cave camera as the manager.
			Build.Add<cTreasureCave_Input>(root, "m_Camera", camera);
			Engine.EndAsset();
			return root;
		}

		/// <summary>
		/// The screenshot tool beside Main, as its demo scene sets it up: ScreenshotsTool with both adapters, the S key
		/// capture, a capture button, and the demo localization whose texts follow the language being captured.
		/// </summary>
		internal static void BuildScreenshotTool()
		{
			// The settings are created as a runtime ScriptableObject instance with two resolutions
			// and an empty key combination, not loaded from an asset.
			ScreenshotsToolSettings settings = ScriptableObject.CreateInstance<ScreenshotsToolSettings>();
			settings.name = "ScreenshotsToolSettings";
			settings.Resolutions = new STool.Resolution[] { new STool.Resolution(1280, 720, "HD"), new STool.Resolution(1920, 1080, "FullHD") };
			settings.KeysCombination = new KeyCode[0];
			settings.Path = string.Empty;
			GameObject tool = Build.Go("ScreenshotsTool");
			// LogMode is a non-public nested enum, so it is found by reflection and "All" is
			// parsed into it. If the nested type were not found, Enum.Parse would throw on the
			// null type.
			Type logMode = typeof(ScreenshotsTool).GetNestedType("LogMode", BindingFlags.NonPublic);
			// Build.Add sets the settings and the parsed log mode on ScreenshotsTool. The two
			// adapters are then added to the same object.
			Build.Add<ScreenshotsTool>(tool, "settings", settings, "logMode", Enum.Parse(logMode, "All"));
			tool.AddComponent<TestResolutionAdapter>();
			tool.AddComponent<DummyLanguageAdapter>();
			Build.Go("Capture", null, typeof(Capture));
			DummyLocalization localization = Build.Go("DummyLocalization", null, typeof(DummyLocalization)).GetComponent<DummyLocalization>();

			GameObject canvas = Build.Ui("ScreenshotDemo", null, typeof(Canvas));
			LocalizedLabel("Title", canvas.transform, "TitleKey");
			LocalizedLabel("Description", canvas.transform, "DescriptionKey");
			// The rotating demo model has no parent, so it stays outside the canvas.
			Model(null, "DemoModel", Material("DemoModel")).AddComponent<RotateLoop>();
			GameObject languages = Build.Ui("Languages", canvas.transform, typeof(GridLayoutGroup), typeof(Orientation));
			// keys and names are paired by index, and the loop runs over keys.Length, so the two
			// arrays must have the same length.
			string[] keys = { "EnglishKey", "SpanishKey" };
			string[] names = { "english", "spanish" };
			for (int i = 0; i < keys.Length; i++)
			{
				// The language is copied into a local inside the loop. The lambda captures that
				// per-iteration local, so each button sets its own language. If it captured i
				// instead, it would read the loop's final value when clicked.
				string language = names[i];
				GameObject button = Build.Ui("STool_" + language, languages.transform, typeof(Image), typeof(Button));
				button.GetComponent<Button>().onClick.AddListener(() => localization.CurrentLanguage = language);
				LocalizedLabel("Label", button.transform, keys[i]);
			}
			GameObject capture = Build.Ui("CaptureButton", canvas.transform, typeof(Image), typeof(Button), typeof(CaptureButton));
			// The capture button's click handler is bound to the StartCapture method of the same
			// object's CaptureButton component.
			capture.GetComponent<Button>().onClick.AddListener(capture.GetComponent<CaptureButton>().StartCapture);
		}

		static void LocalizedLabel(string name, Transform parent, string key)
		{
			// A Text object named as given is created under the parent, and its LocalizedText
			// component gets the key.
			Build.Add<LocalizedText>(Build.Ui(name, parent, typeof(Text)), "key", key);
		}

		static cSailing_SeaChunk SeaChunk(string name, Transform parent, cSailing_SeaManager.eChunkType type)
		{
			GameObject chunk = Build.Go(name, parent);
			// All seven chunks start at the same local position, (200, 0, 0), and each is 10 units
			// in size.
			chunk.transform.localPosition = new Vector3(200f, 0f, 0f);
			return Build.Add<cSailing_SeaChunk>(chunk, "m_Type", type, "m_ChunkSize", 10f);
		}

		static cObstacleInfo ObstacleInfo(int maxAmount, params GameObject[] prefabs)
		{
			// Because of params, a single prefab argument becomes a one-element m_Prefabs array.
			return new cObstacleInfo { m_Prefabs = prefabs, m_MaxAmount = maxAmount };
		}

		/// <summary>A trigger box standing on the object's origin.</summary>
		static BoxCollider Box(GameObject go, Vector3 size)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
			// The center is lifted by half the height, so the box's bottom sits at the origin. For
			// example, a height of 1 gives center y = 0.5 and a span of 0 to 1.
			box.center = new Vector3(0f, size.y * 0.5f, 0f);
			return box;
		}

		static Material Material(string name)
		{
			// Every call creates a new material on the Standard shader, so no two callers share
			// one.
			Material material = new Material(Shader.Find("Standard"));
			material.name = name;
			return material;
		}

		static GameObject Model(Transform parent, string name, Material material)
		{
			GameObject model = Build.Go(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
			// Each model gets its own new, empty Mesh.
			model.GetComponent<MeshFilter>().sharedMesh = new Mesh();
			model.GetComponent<MeshRenderer>().sharedMaterial = material;
			return model;
		}

		/// <summary>
		/// An obstacle that breaks up in its Destroy state (rock, debris, cannonball): its animated child swaps the
		/// whole model for the pieces, and the clip's end finishes the obstacle.
		/// </summary>
		static GameObject Obstacle<T>(string name, cSailing_ObstacleManager.eObstacleType type, int layer) where T : cSailing_Obstacle
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController(name);
			controller.AddState("Idle", 1f, true);
			// The Finish event is placed at 0.5 s, the full length of the Destroy clip, so it
			// fires as the clip ends. Destroy has no return state, so the model stays in it
			// afterwards.
			controller.AddState("Destroy", 0.5f, false).AddEvent(0.5f, "Finish");
			controller.AddTrigger("Destroy", "Destroy");
			GameObject go = ObstacleRoot<T>(name, type, layer, new Vector3(1.2f, 1f, 1.2f));
			GameObject model = Animated(Build.Go("Model", go.transform), controller);
			Material material = Material(name);
			// The whole and pieces models share one material and are both children of the animated
			// Model object.
			Build.Add<cSailing_DestructableVisability>(model, "m_PlayableShip", Model(model.transform, "Whole", material),
				"m_DestructableShip", Model(model.transform, "Pieces", material));
			return go;
		}

		/// <summary>An obstacle's animated child: its Animator, and the Finish event's receiver that ends the obstacle.</summary>
		static GameObject Animated(GameObject model, RuntimeAnimatorController controller)
		{
			// The event receiver is added next to the Animator on the same object, so Finish
			// events from that object's clips have a component there to receive them.
			model.AddComponent<cSailing_ObstacleAnimEvents>();
			Build.Add<Animator>(model, "m_Controller", controller);
			return model;
		}

		static GameObject ObstacleRoot<T>(string name, cSailing_ObstacleManager.eObstacleType type, int layer, Vector3 size) where T : cSailing_Obstacle
		{
			GameObject go = Build.Go(name);
			go.layer = layer;
			Box(go, size);
			// The concrete obstacle component T gets its type set, on top of the trigger box and
			// the layer.
			Build.Add<T>(go, "m_Type", type);
			return go;
		}

		static GameObject Kraken()
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController("Kraken");
			controller.AddState("Kraken_Idle", 2f, true);
			// Attack and Hit_Back each fire Finish at their own clip length (1 s and 0.8 s), so
			// either one ends at its last frame.
			controller.AddState("Attack", 1f, false).AddEvent(1f, "Finish");
			controller.AddState("Hit_Back", 0.8f, false).AddEvent(0.8f, "Finish");
			controller.AddTrigger("Attack", "Attack");
			controller.AddTrigger("Hit_Back", "Hit_Back");
			GameObject go = ObstacleRoot<cSailing_Obstacle_Kraken>("Kraken", cSailing_ObstacleManager.eObstacleType.KRAKEN, 23, new Vector3(1.4f, 1.5f, 1.4f));
			// The particle child must exist before its reference is set on the kraken component
			// that ObstacleRoot already added.
			Build.Set(go.GetComponent<cSailing_Obstacle_Kraken>(), "m_PFX", Build.Go("KrakenPFX", go.transform, typeof(ParticleSystem)));
			// Unlike the breakable obstacles, the kraken has one model and no whole/pieces swap.
			// Its model is both the Model mesh and the animated child.
			Animated(Model(go.transform, "Model", Material("Kraken")), controller);
			return go;
		}

		/// <summary>An enemy ship: the obstacle on layer 24 with the ship model (cSailingShip and its animator) below.</summary>
		static GameObject EnemyShip<T>(string name, cSailing_ObstacleManager.eObstacleType type) where T : cSailing_Obstacle
		{
			GameObject go = ObstacleRoot<T>(name, type, 24, new Vector3(1f, 1.5f, 2f));
			// Both the vertical and horizontal ship types get the same 1 to 2 speed range.
			Build.Set(go.GetComponent<T>(), "m_MinSpeed", 1f, "m_MaxSpeed", 2f);
			GameObject model = Build.Go("Ship", go.transform);
			ShipModel(model, Material(name));
			return go;
		}

		/// <summary>
		/// The player's ship: its trigger body on layer 20 (collects pickups, meets obstacles) with a kinematic
		/// Rigidbody; cSailingShip sits on the same object ahead of cSailing_ShipController, whose Awake uses it.
		/// </summary>
		static GameObject PlayerShip(string name)
		{
			GameObject ship = Build.Go(name);
			ship.layer = 20;
			Box(ship, new Vector3(0.8f, 1f, 1.6f));
			Rigidbody body = ship.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			Material material = Material(name + "_Sailing");
			// ShipModel runs before the death effect is built, because the effect follows
			// model.m_DestructableShip, which ShipModel sets.
			cSailingShip model = ShipModel(ship, material);
			GameObject trails = Build.Go("TrailsAndWakes", ship.transform);
			GameObject wake = Build.Go("Wake", trails.transform, typeof(ParticleSystem));
			Build.Add<cTrail>(Build.Go("WakeTrail", trails.transform, typeof(MeshFilter), typeof(MeshRenderer)), "height", 0.5f, "time", 1f);
			// The wreck's effect follows a piece of the broken model and hides itself once played.
			GameObject death = Build.Go("DeathPFX", ship.transform, typeof(ParticleSystem));
			// The death effect follows the ship's destructable piece and disables itself 1.5 s
			// after being activated.
			Build.Add<cShipDeathEffectPositioner>(death, "m_ShipPieceToFollow", model.m_DestructableShip);
			Build.Add<cDisableObjectAfterTime>(death, "m_TimeTillDisable", 1.5f);
			// The effect starts inactive.
			death.SetActive(false);
			// The ship's sailing material is the same one its two models use.
			Build.Set(model, "m_SailingMaterial", material, "m_PFX_ShipWake", wake.GetComponent<ParticleSystem>(),
				"m_TrailsAndWakesHolder", trails, "m_ChestHolder", Build.Go("ChestHolder", ship.transform), "m_DeathPFX", death);
			ship.AddComponent<cSailing_ShipController>();
			// cCharacterSelectObject gets a fidget interval of 3 to 6 and an empty fidget list.
			Build.Add<cCharacterSelectObject>(ship, "m_UnlockedTrigger", "", "m_LockedTrigger", "", "m_CelebrateTrigger", "",
				"m_FidgetTriggers", new string[0], "m_FidgetAnimInterval", new Vector2(3f, 6f));
			return ship;
		}

		/// <summary>cSailingShip with its whole and broken models and the animator its triggers name.</summary>
		static cSailingShip ShipModel(GameObject go, Material material)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController("Ship");
			controller.AddState("Idle", 1f, true);
			controller.AddState("Move", 1f, true);
			// Stop returns to Idle. Left and Right return to Move, so a lane change resumes
			// sailing. Resurrection ends in Idle.
			controller.AddState("Stop", 0.5f, false, "Idle");
			controller.AddState("Left", 0.3f, false, "Move");
			controller.AddState("Right", 0.3f, false, "Move");
			controller.AddState("Resurrection", 1f, false, "Idle");
			foreach (string state in new string[] { "Idle", "Move", "Stop", "Left", "Right", "Resurrection" })
			{
				// Each trigger has the same name as the state it enters.
				controller.AddTrigger(state, state);
			}
			// One layer here: DestroyPFX, which the art plays on an effects layer, has no state of its own.
			foreach (string destroy in new string[] { "Destroy", "Destroy_2", "Destroy_3", "Destroy_4", "Destroy_5" })
			{
				// The five Destroy variants have no return state, so the ship stays in whichever
				// one played.
				controller.AddState(destroy, 1f, false);
				controller.AddTrigger(destroy, destroy);
			}
			// The Animator is added after cSailingShip, on the same object, with the controller
			// built above.
			cSailingShip ship = Build.Add<cSailingShip>(go, "m_PlayableShip", Model(go.transform, "Playable", material),
				"m_DestructableShip", Model(go.transform, "Destructable", material));
			Build.Add<Animator>(go, "m_Controller", controller);
			return ship;
		}

		static GameObject Pickup<T>(string name) where T : cSailing_Pickup
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController(name);
			controller.AddState("Idle", 1f, true);
			controller.AddState("Pickup", 0.3f, false);
			controller.AddTrigger("Pickup", "Pickup");
			GameObject go = Build.Go(name);
			// Every pickup gets layer 26 and a unit trigger box resting on its origin.
			go.layer = 26;
			Box(go, Vector3.one);
			go.AddComponent<T>();
			Build.Add<Animator>(go, "m_Controller", controller);
			// Bobbing is on the model child, not the pickup root, so it moves only the visual and
			// not the trigger box.
			Model(go.transform, "Model", Material(name)).AddComponent<cBobbing>();
			return go;
		}
	}
}
