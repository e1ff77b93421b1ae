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

		/// <summary>Each set template: its name (the Resources file name) and the difficulty pools it joins.</summary>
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
		};

		/// <summary>
		/// The set layouts, first row nearest the hero; one character a column, x = -3 to 3 (the hero's
		/// lateral limits): '.' ground, '#' wall (both tile data), '-' under the gate, and special tiles:
		/// C coin, X dig spot, S spikes, W water, F broken floor, B button, G gate, E end, H end with the
		/// chest, T/R/L tutorial ground (free, forced right, forced left), K the skeleton's post (it walks the
		/// row two ahead).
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

			List<cDungeon_SetData> setData = new List<cDungeon_SetData>();
			foreach ((string name, cDungeon_Set.eDifficulty[] difficulties) in ms_DungeonSets)
			{
				setData.Add(new cDungeon_SetData { m_Path = SetFolder + name, m_SpawnWeight = 1f, m_Difficulty = new List<cDungeon_Set.eDifficulty>(difficulties) });
			}
			Build.Add<cDungeon_SetManager>(Build.Go("SetManager"), "m_SetSpawnInterval", 1, "m_StartOffset", 2.5f, "m_VisibleRange", new Vector2(-8f, 24f),
				"m_AztecSetData", setData, "m_IslandSetData", new List<cDungeon_SetData>(setData), "m_DeckSetData", new List<cDungeon_SetData>(setData));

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
		/// their type, coins, spike sounds and the gate's switch cable listed where the set reads them.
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
						GameObject tile = SpecialTile(set, c, z);
						tile.transform.localPosition = position;
						set.m_ExpectedSpecialTile.Add(tile);
					}
				}
			}
			if (name == "Set_Spikes")
			{
				GameObject audio = Build.Go("SpikeAudio", root.transform, typeof(AudioSource));
				audio.GetComponent<AudioSource>().clip = new AudioClip("HazardSpike", 0.4f);
				audio.GetComponent<AudioSource>().playOnAwake = false;
				Build.Add<cIngameSound>(audio, "m_Sound", cAudioManager.eIngameSound.HAZARD_SPIKE, "m_AdditionalSounds", new cAudioManager.eIngameSound[0]);
				set.m_AudioSpikes.Add(audio);
			}
			if (name == "Set_Gate")
			{
				Art(Build.Go("SwitchCable", root.transform), "Island_switchcables");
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
