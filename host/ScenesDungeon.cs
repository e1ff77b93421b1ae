using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The Dungeon scene (input, effects, pooled objects, camera, course builder, hero controller and the
	/// run's manager), the environment scenes, the set templates under Resources and the hero prefabs.
	/// </summary>
	public static partial class Scenes
	{
		const string SetFolder = "Dungeon/Sets/";

		/// <summary>
		/// Each set template: its name (the Resources file name) and the difficulty pools it joins. A set
		/// named for an environment (Set_Island_…) is listed for that environment only, the others for all.
		/// </summary>
		static readonly (string name, cDungeon_Set.eDifficulty[] difficulties)[] ms_DungeonSets =
		{
			("Set_Start", new[] { cDungeon_Set.eDifficulty.PRE_START, cDungeon_Set.eDifficulty.START }),
			("Set_Water", new[] { cDungeon_Set.eDifficulty.VERY_EASY, cDungeon_Set.eDifficulty.HARD, cDungeon_Set.eDifficulty.VERY_HARD }),
			("Set_Coins", new[] { cDungeon_Set.eDifficulty.EASY, cDungeon_Set.eDifficulty.VERY_HARD }),
			("Set_Spikes", new[] { cDungeon_Set.eDifficulty.EASY }),
			("Set_Gate", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Skeleton", new[] { cDungeon_Set.eDifficulty.MEDIUM }),
			("Set_End", new[] { cDungeon_Set.eDifficulty.END }),
			("Set_Tutorial01", new[] { cDungeon_Set.eDifficulty.TUTORIAL_01 }),
			("Set_Tutorial02", new[] { cDungeon_Set.eDifficulty.TUTORIAL_02 }),
			("Set_Tutorial03", new[] { cDungeon_Set.eDifficulty.TUTORIAL_03 }),
			("Set_Blades", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Fire", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Crusher", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Arrows", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Boulder", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_MovingFloor", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Island_Shark", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Deck_Barrels", new[] { cDungeon_Set.eDifficulty.HARD }),
			("Set_Deck_Kraken", new[] { cDungeon_Set.eDifficulty.HARD }),
		};

		/// <summary>
		/// The set layouts, first row nearest the hero; one character a column, x = -3 to 3 (the hero's
		/// lateral limits): '.' ground, '#' wall (both tile data), '-' under the gate, and special tiles:
		/// C coin, X dig spot, S spikes, W water, F broken floor, B button, G gate, E end, H end with the
		/// chest, T/R/L tutorial ground (free, forced right, forced left), K the skeleton's post (it walks the
		/// row two ahead); the hazards (HazardTile): A/a blade left/right of its lane, J bear trap, V vase,
		/// * torch, Q fire pit, I fire pillar, D stamping block, Y crusher (the row), &gt;/&lt; arrow/dart
		/// spawner on the left/right wall, Z hammer floor, O boulder, P its trigger plate, M moving floor over
		/// water, ^ shark water, U barrel chute, @ kraken.
		/// </summary>
		static string[] DungeonSetRows(string name)
		{
			switch (name)
			{
				case "Set_Start": return new[] { ".......", ".......", ".......", "......." };
				case "Set_Water": return new[] { ".......", "...CX..", "..WWW..", "......." };
				case "Set_Coins": return new[] { ".......", "...C...", "...F...", "...C.X.", "......." };
				case "Set_Spikes": return new[] { ".......", "....X..", "..S.S..", "..SCS..", "......." };
				case "Set_Gate": return new[] { ".......", "...B...", "..X....", "#--G--#", "...C..." };
				case "Set_Skeleton": return new[] { ".......", "...K...", ".......", "......." };
				case "Set_End": return new[] { ".......", ".......", "###E###", "###E###", "###H###" };
				case "Set_Tutorial01": return new[] { "W.....W", "...RT..", ".......", "......." };
				case "Set_Tutorial02": return new[] { ".......", "...TL..", ".......", "......." };
				case "Set_Blades": return new[] { ".......", "..A.V..", ".......", "..V.a..", ".J.J.J.", "......." };
				case "Set_Fire": return new[] { ".......", "...QQ..", ".......", "*.I....", "......." };
				case "Set_Crusher": return new[] { ".......", ".D.D.D.", ".......", "---Y---", "......." };
				case "Set_Arrows": return new[] { ".......", "...Z...", ".......", ">......", ".......", "......<", "......." };
				case "Set_Boulder": return new[] { "...O...", ".......", "..-P-..", "#--G--#", "......." };
				case "Set_MovingFloor": return new[] { ".......", "WWWMWWW", ".......", "WWWMWWW", "......." };
				case "Set_Island_Shark": return new[] { ".......", "WW-^-WW", ".......", "......." };
				case "Set_Deck_Barrels": return new[] { ".......", "U......", ".......", "U......", "......." };
				case "Set_Deck_Kraken": return new[] { ".......", ".---...", ".-@-...", ".---...", "......." };
				default: return new[] { ".......", "...T...", "...X...", "......." };
			}
		}

		//---------------------------------------------------------------------
		// Scenes
		//---------------------------------------------------------------------
		/// <summary>
		/// The shared dungeon, in script order: the input manager wakes before any cDungeon_Input, the
		/// camera, course and hero before the manager whose Start restarts them.
		/// </summary>
		static void BuildDungeon()
		{
			Build.Add<cDungeon_InputManager>(Build.Go("DungeonInputManager"), "m_MinSwipeDistance", 60f, "m_HorizontalSwipeMagnifier", 1f);

			Engine.BeginAsset();
			List<cDungeonEffect> effects = new List<cDungeonEffect>
			{
				new cDungeonEffect { m_Effect = EffectPrefab("CoinPickup", eEffectTypes.EFFECT_TYPE_COIN_PICKUP), m_Copies = 3 },
				new cDungeonEffect { m_Effect = EffectPrefab("ProjectileWarning", eEffectTypes.EFFECT_TYPE_PROJECTILE_WARNING), m_Copies = 2, m_RetainHeight = true },
				new cDungeonEffect { m_Effect = EffectPrefab("Dust", eEffectTypes.EFFECT_TYPE_DUST), m_Copies = 2 },
			};
			GameObject[] objects = { ObjectPrefab("Arrow", eObjectTypes.OBJECT_TYPE_PROJECTILE_01), ObjectPrefab("Dart", eObjectTypes.OBJECT_TYPE_PROJECTILE_02), ObjectPrefab("Spade", eObjectTypes.OBJECT_TYPE_SPADE) };
			GameObject aztecMurderer = MurdererPrefab("AztecMurderer");
			GameObject islandMurderer = MurdererPrefab("IslandMurderer");
			GameObject deckMurderer = MurdererPrefab("DeckMurderer");
			Engine.EndAsset();

			Build.Add<cEffectManager>(Build.Go("EffectManager"), "m_Effects", effects);
			Build.Add<cDungeon_ObjectManager>(Build.Go("ObjectManager"), "m_AztecObjects", new List<GameObject>(objects),
				"m_IslandObjects", new List<GameObject>(objects), "m_DeckObjects", new List<GameObject>(objects), "m_Copies", 2, "m_SpadeCopies", 2);

			// Looks down at the hero from the offset the camera script keeps.
			GameObject camera = Build.Go("DungeonCamera", null, typeof(Camera));
			camera.transform.eulerAngles = new Vector3((float)(System.Math.Atan2(10.0, 6.0) * 180.0 / System.Math.PI), 0f, 0f);
			Build.Add<cDungeon_Camera>(camera, "m_Camera", camera.GetComponent<Camera>());

			Build.Add<cDungeon_SetManager>(Build.Go("SetManager"), "m_SetSpawnInterval", 1, "m_StartOffset", 2.5f, "m_VisibleRange", new Vector2(-8f, 24f),
				"m_AztecSetData", SetData("Aztec"), "m_IslandSetData", SetData("Island"), "m_DeckSetData", SetData("Deck"));

			GameObject player = Build.Go("Player");
			Build.Add<Rigidbody>(player, "isKinematic", true, "useGravity", false);
			Build.Add<SphereCollider>(player, "center", new Vector3(0f, 0.5f, 0f), "radius", 0.3f);
			GameObject holder = Build.Go("PlayerHolder", player.transform);
			GameObject resurrection = Build.Go("ResurrectionEffect", player.transform, typeof(ParticleSystem));
			GameObject tryAgain = Build.Go("TryAgain", player.transform, typeof(TextMeshPro));
			Build.Add<cDungeon_PlayerController>(player,
				"m_Height", Build.Curve(0f, 0f, 0.1f, 0.6f, 0.2f, 0f),
				"m_Movement", Build.Curve(0f, 0f, 0.2f, 1f),
				"m_Scale", Build.Curve(0f, 0f, 0.1f, 0.2f),
				"m_Rotation", Build.Curve(0f, 0f, 0.1f, 1f),
				"m_AztecMurdererTemplate", aztecMurderer, "m_IslandMurdererTemplate", islandMurderer, "m_DeckMurdererTemplate", deckMurderer,
				"m_PlayerHolder", holder, "m_ResurrectionEffect", resurrection, "m_TryAgainHolder", tryAgain,
				"m_QueueTaps", 2, "m_IntroAnimInterval", new Vector2(3f, 6f), "m_VeryHardHazardVOChance", 0.3f, "m_VODeathChance", 0.25f);

			Build.Add<cDungeon_Manager>(Build.Go("DungeonManager"), "m_ResultsScreenDelay", 1.5f, "m_ContinueTime", 1f);
		}

		/// <summary>An environment's set list: the sets named for it and those named for none.</summary>
		static List<cDungeon_SetData> SetData(string environment)
		{
			List<cDungeon_SetData> setData = new List<cDungeon_SetData>();
			foreach ((string name, cDungeon_Set.eDifficulty[] difficulties) in ms_DungeonSets)
			{
				string place = name.Split('_')[1];
				if (place == environment || System.Array.IndexOf(new[] { "Aztec", "Island", "Deck" }, place) < 0)
				{
					setData.Add(new cDungeon_SetData { m_Path = SetFolder + name, m_SpawnWeight = 1f, m_Difficulty = new List<cDungeon_Set.eDifficulty>(difficulties) });
				}
			}
			return setData;
		}

		/// <summary>
		/// An environment's own scene: its walls and floor art; everything the code picks per environment
		/// (sets, murderer, pooled objects, ambience) is chosen by the shared Dungeon scene's scripts.
		/// </summary>
		static void BuildDungeonEnvironment(eDungeonEnvironments environment)
		{
			string name = environment.ToString().Substring(0, 1) + environment.ToString().Substring(1).ToLowerInvariant();
			GameObject root = Build.Go(name + "_Environment");
			Build.Add<cSharedMaterialTimeProperty>(root, "m_UseGlobalValue", true);
			// The costly art, as the scene marks it: wall shadows go below HIGH; on LOW the torches and dust go
			// and the water's animated shader gives way to a plain one.
			Build.Add<cDisableOnQuality>(Art(Build.Go("Walls", root.transform), name + "_Walls"), "m_bDisableShadowsOnLowEnd", true);
			Art(Build.Go("Backdrop", root.transform), name + "_Backdrop");
			GameObject water = Art(Build.Go("Water", root.transform), name + "_Water");
			Build.Add<cMaterialTimeProperty>(water, "m_Renderer", water.GetComponent<MeshRenderer>());
			Build.Add<cDisableOnQuality>(water, "m_ShaderToSwap", Shader.Find("Mobile/Diffuse"));
			Build.Add<cDisableOnQuality>(Art(Build.Go("Torches", root.transform), name + "_Torches"), "m_bDisableOnLow", true);
			Build.Add<cDisableBasedOnQuality>(Build.Go("Dust", root.transform, typeof(ParticleSystem)), "m_DisableBelow", cMasterManager.eQuality.MEDIUM);
		}

		//---------------------------------------------------------------------
		// Resources
		//---------------------------------------------------------------------
		/// <summary>The set templates, loaded by cDungeon_SetManager from their m_Path.</summary>
		internal static void RegisterDungeonResources()
		{
			foreach ((string name, cDungeon_Set.eDifficulty[] difficulties) in ms_DungeonSets)
			{
				Engine.RegisterResource(SetFolder + name, () => SetTemplate(name, DungeonSetRows(name), difficulties));
			}
		}

		/// <summary>
		/// A set: ground and walls as tile data, the special tiles as child objects whose names give
		/// their type, coins, spike sounds and the gate's switch cable listed where the set reads them,
		/// and a boulder wired to the gate it smashes and the plate that sets it rolling.
		/// </summary>
		static GameObject SetTemplate(string name, string[] rows, cDungeon_Set.eDifficulty[] difficulties)
		{
			GameObject root = Build.Go(name);
			cDungeon_Set set = root.AddComponent<cDungeon_Set>();
			set.m_Difficulty.AddRange(difficulties);
			for (int z = 0; z < rows.Length; z++)
			{
				for (int column = 0; column < rows[z].Length; column++)
				{
					char c = rows[z][column];
					Vector3 position = new Vector3(column - 3, 0f, z);
					if (c == '.' || c == '#')
					{
						set.m_ExpectedStandardTile.Add(new cDungeon_Set.sTileObject { localPosition = position, localScale = Vector3.one,
							type = c == '.' ? cDungeon_Tile.eTileTypes.TILE_TYPE_GROUND : cDungeon_Tile.eTileTypes.TILE_TYPE_WALL });
					}
					else if (c != '-')
					{
						GameObject tile = HazardTile(set, c, position) ?? SpecialTile(set, c, z);
						tile.transform.localPosition = position;
						set.m_ExpectedSpecialTile.Add(tile);
					}
				}
			}
			if (name == "Set_Spikes")
			{
				GameObject audio = Build.Go("SpikeAudio", root.transform);
				Sound(audio, cAudioManager.eIngameSound.HAZARD_SPIKE);
				set.m_AudioSpikes.Add(audio);
			}
			if (name == "Set_Gate")
			{
				Art(Build.Go("SwitchCable", root.transform), "Island_switchcables");
			}
			if (name == "Set_Boulder")
			{
				cDungeon_BoulderBehaviour boulder = root.GetComponentInChildren<cDungeon_BoulderBehaviour>(true);
				boulder.m_Gate = root.GetComponentInChildren<cDungeon_GateBehaviour>(true).gameObject;
				root.GetComponentInChildren<cDungeon_BoulderTriggerBehaviour>(true).m_Boulder = boulder.gameObject;
			}
			return root;
		}

		/// <summary>One special tile, named for the type cDungeon_Tile.GetTypeFromName reads.</summary>
		static GameObject SpecialTile(cDungeon_Set set, char c, int row)
		{
			switch (c)
			{
				case 'C':
				{
					GameObject tile = Build.Go("Coin_" + row, set.transform);
					Art(Build.Go("Floor", tile.transform), "Dungeon_Floor");
					GameObject coin = Build.Go("CoinModel", tile.transform, typeof(cDungeon_CoinBehaviour));
					Art(coin, "Coin_Gold");
					set.m_Coins.Add(coin);
					return tile;
				}
				case 'X':
				{
					GameObject tile = Build.Go("XMTS", set.transform);
					GameObject ground = Build.Go("Ground", tile.transform);
					Art(ground, "Dungeon_Floor");
					Art(Build.Go("XMTS_Mound", tile.transform), "XMTS_Mound");
					GameObject dug = Build.Go("DugHole", tile.transform);
					Art(dug, "XMTS_Hole");
					GameObject effect = Build.Go("DigEffect", tile.transform, typeof(ParticleSystem));
					Build.Add<cDungeon_XMTSBehaviour>(tile, "m_Ground", ground, "m_DugObjects", new List<GameObject> { dug }, "m_Effect", effect);
					return tile;
				}
				case 'S':
				{
					GameObject tile = Build.Go("Spike_" + row, set.transform);
					Art(tile, "Spike_Grate");
					Build.Add<BoxCollider>(tile, "center", new Vector3(0f, 0.25f, 0f), "size", new Vector3(0.9f, 0.5f, 0.9f));
					tile.AddComponent<Animator>().runtimeAnimatorController = SpikeController();
					Build.Add<cDungeon_SpikesBehaviour>(tile, "m_Delay", 0.5f * (row % 2));
					return tile;
				}
				case 'W':
					return Art(Build.Go("Water", set.transform), "Dungeon_Water");
				case 'F':
					return Art(Build.Go("BrokenFloor", set.transform), "Dungeon_BrokenFloor");
				case 'B':
					return Art(Build.Go("Button", set.transform), "Dungeon_Button");
				case 'G':
				{
					GameObject tile = Build.Go("Gate", set.transform);
					GameObject left = Build.Go("DoorLeft", tile.transform);
					GameObject right = Build.Go("DoorRight", tile.transform);
					Art(left, "Gate_Door");
					Art(right, "Gate_Door");
					tile.AddComponent<Animator>().runtimeAnimatorController = OpenController("Gate");
					Build.Add<cDungeon_GateBehaviour>(tile, "m_Doors", new List<GameObject> { left, right });
					return tile;
				}
				case 'K':
				{
					GameObject tile = Build.Go("skeleton", set.transform);
					Art(tile, "Dungeon_Floor");
					GameObject from = Build.Go("Node0", tile.transform);
					GameObject to = Build.Go("Node1", tile.transform);
					from.transform.localPosition = new Vector3(-3f, 0f, 2f);
					to.transform.localPosition = new Vector3(3f, 0f, 2f);
					GameObject skeleton = Build.Go("Skeleton", tile.transform);
					Art(skeleton, "Skeleton");
					Build.Add<BoxCollider>(skeleton, "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(0.6f, 1f, 0.6f));
					skeleton.AddComponent<Animator>().runtimeAnimatorController = SkeletonController();
					Build.Add<cDungeon_MovingSkeletonBehaviour>(skeleton, "m_Nodes", new List<GameObject> { from, to }, "m_MovementType",
						cDungeon_MovingObjectBehaviour.eMovementType.MOVEMENT_TYPE_BOUNCE);
					return tile;
				}
				case 'E':
				case 'H':
				{
					GameObject tile = Build.Go("EndTile_" + row, set.transform);
					Art(tile, "Dungeon_Treasure_Floor");
					if (c == 'H')
					{
						Chest(tile.transform);
					}
					return tile;
				}
				default:
				{
					GameObject tile = Build.Go("TutorialGround_" + row + c, set.transform);
					Art(tile, "Dungeon_Floor");
					Build.Add<cDungeon_TutorialBehaviour>(tile, "m_ForceDirection", c != 'T',
						"m_Direction", c == 'L' ? eDirection.DIRECTION_LEFT : c == 'R' ? eDirection.DIRECTION_RIGHT : eDirection.NORTH);
					return tile;
				}
			}
		}

		/// <summary>
		/// The end chest: opens on its trigger, sparkles by an animation event, and shows the reward it
		/// gave with the amount.
		/// </summary>
		static void Chest(Transform parent)
		{
			GameObject chest = Build.Go("Chest", parent);
			Art(chest, "Treasure_Chest");
			chest.AddComponent<Animator>().runtimeAnimatorController = OpenController("Chest", eEffectTypes.EFFECT_TYPE_COIN_PICKUP.ToString());
			Build.Go("Sparkle", chest.transform);
			Build.Add<cEffectAnimationEvent>(chest, "m_AttachmentName", "Sparkle");
			GameObject coins = Build.Go("CoinsReward", chest.transform);
			GameObject score = Build.Go("ScoreReward", chest.transform);
			GameObject maps = Build.Go("MapFragmentsReward", chest.transform);
			Art(coins, "Reward_Coins");
			Art(score, "Reward_Score");
			Art(maps, "Reward_Maps");
			GameObject text = Build.Go("AmountText", chest.transform, typeof(TextMeshPro));
			Build.Add<cDungeon_Chest>(chest, "m_CoinsReward", coins, "m_ScoreReward", score, "m_MapFragmentsReward", maps, "m_AmountText", text.GetComponent<TextMeshPro>());
		}

		//---------------------------------------------------------------------
		// Hazards
		//---------------------------------------------------------------------
		/// <summary>
		/// A hazard tile (null for a character that is none), named for the type cDungeon_Tile.GetTypeFromName
		/// reads and for its row and column, with the colliders and the behaviours' Inspector values.
		/// </summary>
		static GameObject HazardTile(cDungeon_Set set, char c, Vector3 position)
		{
			string at = "_" + position.z + "_" + (position.x + 3);
			switch (c)
			{
				case 'A':
				case 'a':
				{
					// A wall blade: its arm lies along the wall while open and swings across the lane beside
					// it when shut ('a' hangs on the lane's right, turned about).
					GameObject tile = Art(Build.Go("Blade" + at, set.transform), "Blade_Wall");
					tile.transform.localEulerAngles = new Vector3(0f, c == 'a' ? 180f : 0f, 0f);
					GameObject arm = Art(Build.Go("Arm", tile.transform), "Blade");
					arm.AddComponent<Animator>().runtimeAnimatorController = OpenCloseController("Blade", Vector3.zero, new Vector3(0f, 90f, 0f));
					Build.Add<BoxCollider>(arm, "center", new Vector3(0f, 0.5f, 0.6f), "size", new Vector3(0.1f, 0.2f, 1.2f));
					Build.Add<cDungeon_OpenCloseBehaviour>(tile, "m_Arm", arm, "m_Delay", position.z * 0.5f, "m_MinOpenTime", 1.5f, "m_MaxOpenTime", 2f,
						"m_MinCloseTime", 1f, "m_MaxCloseTime", 1f, "m_DeathAngle", 60f);
					return tile;
				}
				case 'J':
				{
					// A bear trap: its jaw lies open, then snaps shut over the plate.
					GameObject tile = Art(Build.Go("BearTrap" + at, set.transform), "BearTrap");
					Build.Add<BoxCollider>(tile, "center", new Vector3(0f, 0.2f, 0f), "size", new Vector3(0.8f, 0.4f, 0.8f));
					GameObject jaw = Art(Build.Go("Jaw", tile.transform), "BearTrap_Jaw");
					jaw.AddComponent<Animator>().runtimeAnimatorController = OpenCloseController("BearTrap", new Vector3(0f, 0f, 80f), Vector3.zero);
					Build.Add<cDungeon_OpenCloseBehaviour>(tile, "m_Arm", jaw, "m_Delay", (position.x + 3f) * 0.3f, "m_MinOpenTime", 1.5f, "m_MaxOpenTime", 2.5f,
						"m_MinCloseTime", 1f, "m_MaxCloseTime", 1f, "m_DeathAngle", 20f, "m_GreaterThanDeathAngle", false, "m_DeathAngleAxis", cDungeon_OpenCloseBehaviour.eAxis.Z);
					Sound(tile, cAudioManager.eIngameSound.HAZARD_BEARTRAP_LOOP);
					return tile;
				}
				case 'V':
					return Build.Add<cDungeon_PropBehaviour>(Art(Build.Go("PropVase" + at, set.transform), "PropVase")).gameObject;
				case '*':
				{
					// A torch whose flame flickers through its frames.
					GameObject tile = Art(Build.Go("PropTorch" + at, set.transform), "PropTorch");
					for (int i = 0; i < 3; i++)
					{
						Art(Build.Go("Flame" + i, tile.transform), "PropTorch_Flame" + i);
					}
					Build.Add<cDungeon_AnimatingObjectBehaviour>(tile, "m_SwapTime", 0.1f, "m_MinTimeBetweenCycles", 0f, "m_MaxTimeBetweenCycles", 0.5f);
					return tile;
				}
				case 'Q':
				{
					// A fire pit: flames on the set's timer (each pit later than the last), a glow before they light.
					GameObject tile = Art(Build.Go("FirePit" + at, set.transform), "FirePit");
					Build.Add<BoxCollider>(tile, "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(0.9f, 1f, 0.9f));
					Build.Go("Flames", tile.transform, typeof(ParticleSystem));
					Art(Build.Go("WarningQuad", tile.transform), "FirePit_Warning").GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1f, 0.4f, 0f);
					set.m_FirePits.Add(new cFirePit { m_FirePit = tile.AddComponent<cDungeon_FirePitBehaviour>(), m_OnTime = 1.5f, m_OffTime = 2f, m_Delay = set.m_FirePits.Count * 0.75f });
					return tile;
				}
				case 'I':
				{
					// A fire pillar: a jet of flame from its side turns about it, through the lanes beside it.
					GameObject tile = Art(Build.Go("Fire_Pillar" + at, set.transform), "Fire_Pillar");
					GameObject flame = Art(Build.Go("Flame", tile.transform), "Fire_Pillar_Flame");
					flame.transform.localPosition = new Vector3(0f, 0.5f, 0f);
					flame.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
					Build.Add<BoxCollider>(flame, "center", new Vector3(1.15f, 0f, 0f), "size", new Vector3(2.3f, 0.3f, 0.3f));
					Build.Add<cDungeon_PillarBehaviour>(tile, "m_Pillar", flame, "m_RotationPerSecond", 120f);
					return tile;
				}
				case 'D':
				case 'Y':
				{
					// A stamping block over one floor tile, or a crusher over the whole row: it shakes, slams down
					// and lifts again.
					GameObject tile = Art(Build.Go((c == 'Y' ? "Crusher" : "StampingBlock") + at, set.transform), "Dungeon_Floor");
					GameObject block = Art(Build.Go("Block", tile.transform), c == 'Y' ? "Crusher" : "StampingBlock");
					block.AddComponent<Animator>().runtimeAnimatorController = StampController();
					// The slam raises dust and sounds through the block's effect event.
					Sound(block, cAudioManager.eIngameSound.HAZARD_STAMPING_BLOCK);
					block.AddComponent<cAudioSourceEvent>();
					Build.Add<cEffectAnimationEvent>(block, "m_AttachmentName", "");
					Build.Add<BoxCollider>(block, "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(c == 'Y' ? 7f : 0.9f, 1f, 0.9f));
					Build.Add<cDungeon_StampingBlockBehaviour>(tile, "m_UpTime", c == 'Y' ? 1.5f : 1f, "m_Delay", (position.x + 3f) * 0.25f);
					return tile;
				}
				case '>':
				case '<':
				{
					// A wall spawner shooting the ObjectManager's arrows (left wall) or darts (right wall) across its row.
					GameObject tile = Art(Build.Go("WallSpawner" + at, set.transform), "WallSpawner");
					GameObject spawnPoint = Build.Go("SpawnPoint", tile.transform);
					spawnPoint.transform.localPosition = new Vector3(c == '>' ? 0.5f : -0.5f, 0.5f, 0f);
					tile.AddComponent<Animator>().runtimeAnimatorController = Clips("WallSpawner", "Fire");
					Build.Add<cDungeon_ProjectileBehaviour>(tile, "m_SpawnPoint", spawnPoint, "m_ProjectileSpeed", 5f, "m_TimeBetweenShots", 0.3f, "m_TimeBetweenRounds", 2.5f,
						"m_InitialDelay", 1f, "m_ObjectType", c == '>' ? eObjectTypes.OBJECT_TYPE_PROJECTILE_01 : eObjectTypes.OBJECT_TYPE_PROJECTILE_02, "m_FiringPattern", c == '>' ? "X" : "X X");
					return tile;
				}
				case 'Z':
				{
					// Hammer floor: a landing arms the hammer above it, which drops a moment later.
					GameObject tile = Art(Build.Go("HammerGround" + at, set.transform), "HammerGround");
					GameObject hammer = Build.Go("Hammer", tile.transform);
					// Hidden when the set manager makes the set's colliders triggers, so one already.
					Build.Add<BoxCollider>(Art(Build.Go("Head", hammer.transform), "Hammer"), "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(0.9f, 1f, 0.9f), "m_IsTrigger", true);
					Build.Add<cDungeon_HammerGroundBehaviour>(tile, "m_TriggerTime", 0.5f, "m_Hammer",
						Build.Add<cDungeon_DroppingHazardBehaviour>(hammer, "m_DropHeight", 6f, "m_AttachToPlayer", false, "m_Falling", Build.Curve(0f, 1f, 0.3f, 0f)));
					return tile;
				}
				case 'O':
				{
					// A boulder at rest: set rolling by its plate, it flattens what is in its lane and smashes the
					// gate three rows on (its trigger box), which the set wires to it. The ball is hidden when the
					// set manager makes the set's colliders triggers, so it is one already.
					GameObject tile = Art(Build.Go("Boulder" + at, set.transform), "Dungeon_Floor");
					GameObject ball = Art(Build.Go("Ball", tile.transform), "Boulder");
					ball.transform.localPosition = new Vector3(0f, 0.5f, 0f);
					Build.Add<SphereCollider>(ball, "m_IsTrigger", true);
					Build.Add<BoxCollider>(tile, "center", new Vector3(0f, 0.5f, 3f), "size", new Vector3(1f, 1f, 0.2f));
					Build.Add<cDungeon_BoulderBehaviour>(tile, "m_Boulder", ball, "m_Speed", 2f, "m_Height", Build.Curve(0f, 0f, 1f, 0f),
						"m_Destruction", new List<GameObject> { Art(Build.Go("Rubble", tile.transform), "Boulder_Rubble") });
					return tile;
				}
				case 'P':
				{
					// The plate that sets the boulder rolling.
					GameObject tile = Art(Build.Go("BoulderTrigger" + at, set.transform), "BoulderTrigger");
					tile.AddComponent<Animator>().runtimeAnimatorController = Clips("BoulderTrigger", "Trigger");
					tile.AddComponent<cDungeon_BoulderTriggerBehaviour>();
					Sound(tile, cAudioManager.eIngameSound.HAZARD_BOULDER_ROLL);
					return tile;
				}
				case 'M':
				{
					// A floor sliding to and fro over the water of its row, carrying who lands on it.
					GameObject water = SpecialTile(set, 'W', 0);
					water.transform.localPosition = position;
					set.m_ExpectedSpecialTile.Add(water);
					GameObject tile = Build.Go("MovingFloor" + at, set.transform);
					GameObject floor = Art(Build.Go("Floor", tile.transform), "MovingFloor");
					Build.Add<BoxCollider>(floor, "size", new Vector3(1f, 0.2f, 1f));
					Build.Add<cDungeon_MovingPlatformBehaviour>(floor, "m_Nodes", Nodes(tile, -2f, 2f), "m_Speed", 1.5f, "m_InitialDelay", position.z * 0.3f,
						"m_MovementType", cDungeon_MovingObjectBehaviour.eMovementType.MOVEMENT_TYPE_BOUNCE);
					return tile;
				}
				case '^':
				{
					// Shark water, three tiles wide: the shark lies under it, leaps across on a timer and takes the
					// hero it meets (the event ending each clip sends it under again).
					GameObject tile = Art(Build.Go("Shark" + at, set.transform), "Island_SharkWater");
					GameObject shark = Art(Build.Go("SharkModel", tile.transform), "Shark");
					shark.AddComponent<Animator>().runtimeAnimatorController = SharkController();
					shark.AddComponent<cAnimationEvent>();
					Build.Add<BoxCollider>(shark, "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(3f, 1f, 0.8f));
					Build.Add<cDungeon_SharkBehaviour>(tile, "m_PlayerAttachment", Build.Go("PlayerAttachment", shark.transform), "m_IdleTime", 2f, "m_Delay", 0.5f);
					Sound(tile, cAudioManager.eIngameSound.HAZARD_SHARK);
					return tile;
				}
				case 'U':
				{
					// A barrel chute on the left edge: barrels roll out across the row, one after another.
					GameObject tile = Art(Build.Go("Barrel" + at, set.transform), "Barrel_Chute");
					GameObject barrel = Art(Build.Go("BarrelModel", tile.transform), "Barrel");
					Build.Add<BoxCollider>(barrel, "center", new Vector3(0f, 0.4f, 0f), "size", new Vector3(0.8f, 0.8f, 0.8f));
					Build.Add<cDungeon_MovingObjectBehaviour>(barrel, "m_Nodes", Nodes(tile, 0f, 6f), "m_Speed", 3f, "m_InitialDelay", position.z * 0.3f,
						"m_MovementType", cDungeon_MovingObjectBehaviour.eMovementType.MOVEMENT_TYPE_RESET);
					return tile;
				}
				case '@':
				{
					// The kraken in a hole in the deck, three tiles square: its tentacles slap the lanes to its
					// right and left in turn, its eye on the hero.
					GameObject tile = Art(Build.Go("Kraken" + at, set.transform), "Kraken_Hole");
					GameObject eye = Art(Build.Go("Eye", tile.transform), "Kraken_Eye");
					eye.AddComponent<Animator>().runtimeAnimatorController = Clips("KrakenEye", "Slap", "Mental");
					GameObject[] tentacles = { Build.Go("TentacleRight", tile.transform), Build.Go("TentacleLeft", tile.transform) };
					foreach (GameObject tentacle in tentacles)
					{
						bool right = tentacle == tentacles[0];
						Art(tentacle, "Kraken_Tentacle").AddComponent<Animator>().runtimeAnimatorController = Clips("KrakenTentacle", "Slap", "Reset", "Mental");
						Build.Add<BoxCollider>(tentacle, "center", new Vector3(right ? 3f : -2f, 0.5f, 0f), "size", new Vector3(right ? 3f : 1f, 1f, 3f));
					}
					Build.Add<cDungeon_KrakenBehaviour>(tile, "m_IdleTime", 1f, "m_SlappingDelayTime", 0.8f, "m_Eye", eye, "m_Tentacles", tentacles);
					Sound(tile, cAudioManager.eIngameSound.HAZARD_KRAKEN_ROAR);
					return tile;
				}
				default:
					return null;
			}
		}

		/// <summary>The two ends of a mover's path, at x from and to along the tile's row.</summary>
		static List<GameObject> Nodes(GameObject tile, float from, float to)
		{
			GameObject start = Build.Go("Node0", tile.transform);
			GameObject end = Build.Go("Node1", tile.transform);
			start.transform.localPosition = new Vector3(from, 0f, 0f);
			end.transform.localPosition = new Vector3(to, 0f, 0f);
			return new List<GameObject> { start, end };
		}

		/// <summary>A hazard's sound: an AudioSource with its clip, and the cIngameSound that plays it.</summary>
		static void Sound(GameObject go, cAudioManager.eIngameSound sound)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = new AudioClip(sound.ToString(), 0.5f);
			source.playOnAwake = false;
			Build.Add<cIngameSound>(go, "m_Sound", sound, "m_AdditionalSounds", new cAudioManager.eIngameSound[0]);
		}

		/// <summary>
		/// What a hazard's clip does to its object, for the stand-in Animator that plays no curves: the pose
		/// the object holds in the clip's state.
		/// </summary>
		sealed class Pose : StateMachineBehaviour
		{
			public Vector3 m_Position;
			public Vector3 m_Angles;

			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				animator.transform.localPosition = m_Position;
				animator.transform.localEulerAngles = m_Angles;
			}
		}

		/// <summary>A blade's arm or a trap's jaw: at its open pose until "Close", at its shut pose until "Open".</summary>
		static RuntimeAnimatorController OpenCloseController(string name, Vector3 open, Vector3 shut)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			c.AddState("Open", 0.3f, true).AddBehaviour(new Pose { m_Angles = open });
			c.AddState("Closed", 0.3f, true).AddBehaviour(new Pose { m_Angles = shut });
			c.AddTrigger("Open", "Open");
			c.AddTrigger("Close", "Closed");
			return c;
		}

		/// <summary>A stamping block: held up; "Warning" shakes it a moment before it slams down, "Idle" lifts it.</summary>
		static RuntimeAnimatorController StampController()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController("StampingBlock");
			c.AddState("Idle", 1f, true).AddBehaviour(new Pose { m_Position = new Vector3(0f, 3f, 0f) });
			c.AddState("Warning", 0.25f, false, "Down").AddBehaviour(new Pose { m_Position = new Vector3(0f, 3f, 0f) });
			c.AddState("Down", 1f, true).AddEvent(0f, "PlayEffect", eEffectTypes.EFFECT_TYPE_DUST.ToString()).AddBehaviour(new Pose());
			c.AddTrigger("Warning", "Warning");
			c.AddTrigger("Idle", "Idle");
			return c;
		}

		/// <summary>The shark: under water until "Shark_Jump" lifts it across; each clip ends with the shark's event.</summary>
		static RuntimeAnimatorController SharkController()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController("Shark");
			c.AddState("Idle", 1f, true).AddBehaviour(new Pose { m_Position = new Vector3(0f, -1.5f, 0f) });
			c.AddState("Shark_Jump", 1f, false, "Idle").AddEvent(1f, "OnEvent", "Jump").AddBehaviour(new Pose());
			c.AddState("Shark_Attack", 1.2f, false, "Idle").AddEvent(1.2f, "OnEvent", "Attack");
			c.AddTrigger("Shark_Jump", "Shark_Jump");
			c.AddTrigger("Shark_Attack", "Shark_Attack");
			return c;
		}

		/// <summary>Art with short clips: at rest until a trigger plays the clip of its name once.</summary>
		static RuntimeAnimatorController Clips(string name, params string[] triggers)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			c.AddState("Idle", 1f, true);
			foreach (string trigger in triggers)
			{
				c.AddState(trigger, 0.5f, false, "Idle");
				c.AddTrigger(trigger, trigger);
			}
			return c;
		}

		//---------------------------------------------------------------------
		// Prefabs
		//---------------------------------------------------------------------
		static RuntimeAnimatorController ms_CharacterController;

		/// <summary>
		/// The hero for a character: cDungeon_Player with its animator (every trigger the dungeon, results,
		/// cave and character screen fire), a capsule, the spade bone, and the character screen's
		/// cCharacterSelectObject.
		/// </summary>
		internal static GameObject CharacterPrefab(string soomlaId)
		{
			Engine.BeginAsset();
			GameObject character = Build.Go("Character_" + soomlaId.Substring(soomlaId.LastIndexOf('_') + 1));
			Art(Build.Go("Body", character.transform), soomlaId);
			Build.Go("spade_bone", character.transform);
			character.AddComponent<Animator>().runtimeAnimatorController = CharacterController();
			Build.Add<CapsuleCollider>(character, "center", new Vector3(0f, 0.6f, 0f), "radius", 0.3f, "height", 1.2f);
			character.AddComponent<cDungeon_Player>();
			Build.Add<cCharacterSelectObject>(character, "m_UnlockedTrigger", "intro_idle", "m_LockedTrigger", "locked", "m_CelebrateTrigger", "celebrate_flip",
				"m_FidgetTriggers", new string[] { "intro_wave", "intro_lookaround" }, "m_FidgetAnimInterval", new Vector2(3f, 6f));
			Engine.EndAsset();
			return character;
		}

		static RuntimeAnimatorController CharacterController()
		{
			if (ms_CharacterController != null)
			{
				return ms_CharacterController;
			}
			RuntimeAnimatorController c = new RuntimeAnimatorController("Character");
			c.AddState("Idle", 1f, true);
			c.AddState("JumpLeft", 0.2f, false, "Idle");
			c.AddState("dig_loop", 1f, true);
			c.AddTransition("JumpLeft", "Jump", "JumpLeft", true);
			c.AddTrigger("idle", "Idle");
			(string state, float length, string next)[] states =
			{
				("Jump", 0.2f, "Idle"), ("intro_idle", 2f, null), ("intro_sword_attack", 1.5f, "intro_idle"), ("intro_wave", 1.5f, "intro_idle"),
				("intro_lookaround", 1.5f, "intro_idle"), ("celebrate_dance", 2f, "Idle"), ("celebrate_flip", 1.5f, "Idle"), ("dig_start", 0.5f, "dig_loop"),
				("result_screen_idle", 2f, null), ("result_screen_hi_score", 2f, "result_screen_idle"), ("Treasure_Cave_player", 2f, "Idle"),
				("Treasure_Cave_player_sad", 2f, "Idle"), ("Treasure_Cave_pirate", 2f, null), ("Treasure_Cave_pirate_rise", 1.5f, "Treasure_Cave_pirate"),
				("locked", 2f, null), ("death_barrel", 1.5f, ""), ("death_boulder", 1.5f, ""), ("death_falldown_hole01", 1.5f, ""),
				("death_falldown_hole03", 1.5f, ""), ("death_blade", 1.5f, ""), ("death_spin", 1.5f, ""), ("death_crusher", 1.5f, ""),
				("death_squashed", 1.5f, ""), ("death_water", 1.5f, ""), ("death_lava", 1.5f, ""), ("death_trapdoor", 1.5f, ""),
				("death_hurty_bum", 1.5f, ""), ("death_flip", 1.5f, ""), ("death_twirl", 1.5f, ""), ("death_shark", 1.5f, ""),
			};
			// A null next loops; "" holds the last frame, as the death clips do.
			foreach ((string state, float length, string next) in states)
			{
				c.AddState(state, length, next == null, string.IsNullOrEmpty(next) ? null : next);
				c.AddTrigger(state, state);
			}
			c.defaultState = "Idle";
			ms_CharacterController = c;
			return c;
		}

		static RuntimeAnimatorController SpikeController()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController("Spikes");
			c.AddState("Idle", 1f, true);
			c.AddState("Spike_Up", 0.3f, true);
			c.AddTrigger("Spike_Up", "Spike_Up");
			c.AddTrigger("Idle", "Idle");
			return c;
		}

		/// <summary>The walking skeleton: runs, attacks on its trigger, and holds "Finished" until reset.</summary>
		static RuntimeAnimatorController SkeletonController()
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController("Skeleton");
			c.AddState("Run", 1f, true);
			c.AddState("Attack", 0.8f, false, "Finished");
			c.AddState("Finished", 1f, true);
			c.AddTrigger("run", "Run");
			c.AddTrigger("Attack", "Attack");
			c.AddTrigger("Reset", "Run");
			return c;
		}

		/// <summary>A gate or chest: shut until its Open trigger, then open for good (spawning an effect if named).</summary>
		static RuntimeAnimatorController OpenController(string name, string effect = null)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			c.AddState("Closed", 1f, true);
			RuntimeAnimatorController.State open = c.AddState("Open", 0.5f, false);
			if (effect != null)
			{
				open.AddEvent(0.3f, "PlayEffect", effect);
			}
			c.AddTrigger("Open", "Open");
			return c;
		}

		/// <summary>A pooled effect: cEffectType over a particle system that plays for its duration.</summary>
		static GameObject EffectPrefab(string name, eEffectTypes type)
		{
			GameObject effect = Build.Go(name);
			Build.Add<ParticleSystem>(effect, "duration", 0.5f, "startLifetime", 0.3f);
			Build.Add<cEffectType>(effect, "m_Type", type);
			return effect;
		}

		static GameObject ObjectPrefab(string name, eObjectTypes type)
		{
			GameObject prefab = Build.Go(name);
			Art(prefab, name);
			Build.Add<cDungeon_ObjectType>(prefab, "m_Type", type);
			if (type != eObjectTypes.OBJECT_TYPE_SPADE)
			{
				Build.Add<BoxCollider>(prefab, "size", new Vector3(0.6f, 0.15f, 0.15f), "m_IsTrigger", true);
				Sound(prefab, cAudioManager.eIngameSound.HAZARD_ARROW);
				Build.Add<cDungeon_Projectile>(prefab, "m_Projectile", prefab, "m_DeathTime", 0.5f);
			}
			return prefab;
		}

		/// <summary>What drops on a hero the camera left behind: a falling block that follows the hero.</summary>
		static GameObject MurdererPrefab(string name)
		{
			GameObject murderer = Build.Go(name);
			Build.Add<cDungeon_DroppingHazardBehaviour>(murderer, "m_DropHeight", 12f, "m_AttachToPlayer", true, "m_Falling", Build.Curve(0f, 1f, 0.4f, 0f));
			GameObject block = Build.Go("Block", murderer.transform);
			Art(block, name);
			Build.Add<BoxCollider>(block, "center", new Vector3(0f, 0.5f, 0f), "size", new Vector3(1.5f, 1f, 1.5f), "m_IsTrigger", true);
			return murderer;
		}

		/// <summary>Blank art: an empty mesh drawn with a named material.</summary>
		static GameObject Art(GameObject go, string material)
		{
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = material };
			Material m = new Material(Shader.Find("Standard"));
			m.name = material;
			go.AddComponent<MeshRenderer>().sharedMaterial = m;
			return go;
		}
	}
}
