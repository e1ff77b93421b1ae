// Stand-in for the Unity engine (UnityEngine): Engine, the host's handle that runs frames, scenes, assets and the scripts' lifecycle, for running the game's scripts without Unity.
//
// Host-facing API (all static on UnityEngine.Engine unless named otherwise):
//   Reset(string persistentDataPath)   The last world's objects are destroyed (OnDisable, OnDestroy), then a fresh world: no objects, no loaded scenes, no pending loads, coroutines or input,
//                                      time 0, timeScale 1, screen back to the display size, quality 2 (HIGH), Random
//                                      reseeded, PlayerPrefs loaded from <path>/PlayerPrefs.txt (the folder is created).
//                                      Registered scenes, resources and layer names stay; loaded resources are forgotten.
//   RegisterScene(string name, Action build)
//                                      build() creates the scene's GameObjects and sets their Inspector values. While it
//                                      runs no lifecycle method is called; objects created in it belong to the scene. When
//                                      it returns, each active object of it, in creation order, gets Awake then OnEnable
//                                      on each of its MonoBehaviours (component order). Start comes before the first Update.
//   LoadScene(string name)             Builds a registered scene at once (the first scene). SceneManager.LoadSceneAsync
//                                      builds one over 3 frames (progress 0.45, 0.9, then built: 1 and isDone).
//   BeginAsset() / EndAsset()          GameObjects created between them are prefab assets: no lifecycle calls, in no scene,
//                                      not found by FindObjectsOfType. Object.Instantiate deep-clones an asset (or a live
//                                      object) into the world and runs Awake/OnEnable on the clone before returning.
//   RegisterResource(string path, Func<Object> load)
//                                      What Resources.Load(path) returns; load() runs once, on the first Load, as if
//                                      between BeginAsset/EndAsset (a GameObject made there is a prefab asset).
//   Frame()                            Destroy calls made between frames (a host's click) take effect first, then one
//                                      frame of FrameStep seconds: Time advances (deltaTime = step * timeScale,
//                                      unscaledDeltaTime = step), pending loads advance, pending Start calls, Physics,
//                                      Update, coroutines, Animator/Animation, LateUpdate, cameras' render callbacks, then
//                                      the frame's Destroy calls take effect and the frame's input is cleared.
//   FrameStep                          Seconds per frame, default 1/60.
//   Input.SetFrameInput(Touch[] touches, KeyCode[] keysDown)
//                                      The input the next Frame() sees (keys: GetKey and GetKeyDown true for that frame).
//   SendPause(bool paused)             OnApplicationPause(paused) on every MonoBehaviour of an active object.
//   Quit()                             The app quits: OnDisable and OnDestroy on every object of the world.
//   SetLayerName(int layer, string name)  A project layer for LayerMask.NameToLayer (built in: 0 Default,
//                                      1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI).
//   SetScreenSize(int width, int height)  The display: Screen.width/height and Screen.currentResolution (default 1080x1920).
//   Platform                           Application.platform (default Android; isMobilePlatform follows it).
//   LiveObjects                        Every GameObject in the world (not assets), active or not, in creation order.
//   ExceptionCount                     Exceptions thrown by the game's code that the engine caught and logged; as in Unity
//                                      the frame goes on.
// Objects made at run time belong to the active scene (the first loaded, or SceneManager.SetActiveScene's) unless parented;
// SceneManager.UnloadScene destroys a scene's root objects at once, except those given to DontDestroyOnLoad.
// new GameObject(name, typeof(RectTransform)) or AddComponent<RectTransform>() gives a UI object its RectTransform.
// Debug.Log/LogWarning/LogError print "[Log] ", "[Warning] ", "[Error] " lines on standard output (a caught exception:
// "[Exception] Type: message", its stack on standard error);
// Application.persistentDataPath is the folder given to Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Drives the stand-in engine for the host: world, scenes, assets, frames and the MonoBehaviour lifecycle.</summary>
	public static class Engine
	{
		private sealed class LifeMethods
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause;
		}

		internal const string DontDestroyScene = "DontDestroyOnLoad";

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<string> s_LoadedScenes = new List<string>();
		internal static string s_ActiveScene;

		private static readonly Dictionary<string, Func<Object>> s_ResourceLoaders = new Dictionary<string, Func<Object>>();
		private static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		private static readonly Dictionary<Type, LifeMethods> s_Life = new Dictionary<Type, LifeMethods>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Calls = new Dictionary<(Type, string, int), MethodInfo>();
		private static int s_AssetDepth;
		private static int s_Building;
		private static string s_BuildScene;
		private static List<GameObject> s_BuildList;

		public static float FrameStep { get; set; } = 1f / 60f;
		public static int ExceptionCount { get; private set; }
		public static RuntimePlatform Platform { get { return Application.s_Platform; } set { Application.s_Platform = value; } }

		/// <summary>The app quits: every object of the world gets OnDisable and OnDestroy, as on a device.</summary>
		public static void Quit()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
				{
					DestroyObject(go);
				}
			}
		}

		public static void Reset(string persistentDataPath)
		{
			// The last world quits first, as an app does, so static event handlers go.
			Quit();
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
				}
			}
			s_Objects.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Operations.Clear();
			s_LoadedScenes.Clear();
			s_Resources.Clear();
			s_ActiveScene = null;
			s_AssetDepth = 0;
			s_Building = 0;
			ExceptionCount = 0;
			Time.s_TimeScale = 1f;
			Time.s_DeltaTime = Time.s_UnscaledDeltaTime = 0f;
			Time.s_Time = Time.s_Realtime = 0.0;
			Input.Clear();
			Screen.SetResolution(Screen.s_DisplayWidth, Screen.s_DisplayHeight, true);
			QualitySettings.s_Level = 2;
			Application.targetFrameRate = -1;
			Random.InitState(Environment.TickCount);
			Directory.CreateDirectory(persistentDataPath);
			Application.s_PersistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { s_SceneBuilders[name] = build; }
		public static void LoadScene(string name) { BuildScene(name); }
		public static void BeginAsset() { s_AssetDepth++; }
		public static void EndAsset() { s_AssetDepth--; }

		public static void RegisterResource(string path, Func<Object> load)
		{
			s_ResourceLoaders[path] = load;
			s_Resources.Remove(path);
		}

		public static void SetLayerName(int layer, string name) { LayerMask.s_Names[layer] = name; }

		public static void SetScreenSize(int width, int height)
		{
			Screen.s_DisplayWidth = width;
			Screen.s_DisplayHeight = height;
			Screen.SetResolution(width, height, Screen.fullScreen);
		}

		public static List<GameObject> LiveObjects { get { return s_Objects.FindAll(go => !go.m_Destroyed); } }

		public static void Frame()
		{
			// A click the host made between frames is handled in the engine's update: its Destroy calls end with that frame.
			FinishDestroys();
			Time.Advance(FrameStep);
			foreach (AsyncOperation op in s_Operations.ToArray())
			{
				op.Tick();
			}
			s_Operations.RemoveAll(op => op.m_Done);
			Broadcast(0);
			Physics.Simulate();
			Broadcast(1);
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && Ready(co.m_Wait))
				{
					Step(co);
				}
			}
			Animator.UpdateAll(Time.deltaTime, Time.unscaledDeltaTime);
			Broadcast(2);
			Camera.RenderAll();
			FinishDestroys();
			Input.Clear();
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		private static void FinishDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
		}

		public static void SendPause(bool paused)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.m_EngineAwake && !mb.m_Destroyed)
					{
						Send(mb, Life(mb).OnApplicationPause, paused);
					}
				}
			}
		}

		/// <summary>Calls a method by name (private included, base classes walked) whose parameter count matches; false when there is none.</summary>
		internal static bool Call(object target, string methodName, params object[] args)
		{
			args = args ?? new object[0];
			(Type, string, int) key = (target.GetType(), methodName, args.Length);
			MethodInfo m;
			if (!s_Calls.TryGetValue(key, out m))
			{
				m = FindMethod(key.Item1, methodName, args.Length);
				s_Calls[key] = m;
			}
			if (m == null)
			{
				return false;
			}
			Invoke(target, m, args);
			return true;
		}

		private static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
					{
						return m;
					}
				}
			}
			return null;
		}

		private static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionCount++;
				Debug.LogException(e.InnerException ?? e);
			}
		}

		private static LifeMethods Life(MonoBehaviour mb)
		{
			Type t = mb.GetType();
			LifeMethods l;
			if (!s_Life.TryGetValue(t, out l))
			{
				l = new LifeMethods
				{
					Awake = FindMethod(t, "Awake", 0),
					OnEnable = FindMethod(t, "OnEnable", 0),
					Start = FindMethod(t, "Start", 0),
					Update = FindMethod(t, "Update", 0),
					LateUpdate = FindMethod(t, "LateUpdate", 0),
					OnDisable = FindMethod(t, "OnDisable", 0),
					OnDestroy = FindMethod(t, "OnDestroy", 0),
					OnApplicationPause = FindMethod(t, "OnApplicationPause", 1)
				};
				s_Life[t] = l;
			}
			return l;
		}

		private static void Send(MonoBehaviour mb, MethodInfo m, params object[] args)
		{
			if (m != null)
			{
				Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
			}
		}

		/// <summary>0: pending Start calls; 1: Update; 2: LateUpdate (only behaviours whose Start has run).</summary>
		private static void Broadcast(int phase)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				List<Component> comps = go.m_Components;
				for (int i = 0; i < comps.Count && !go.m_Destroyed; i++)
				{
					MonoBehaviour mb = comps[i] as MonoBehaviour;
					if (mb == null || mb.m_Destroyed || !mb.m_EngineEnabled)
					{
						continue;
					}
					if (phase == 0)
					{
						if (!mb.m_EngineStarted)
						{
							mb.m_EngineStarted = true;
							Send(mb, Life(mb).Start);
						}
					}
					else if (mb.m_EngineStarted)
					{
						Send(mb, phase == 1 ? Life(mb).Update : Life(mb).LateUpdate);
					}
				}
			}
		}

		internal static void OnCreated(GameObject go)
		{
			if (s_AssetDepth > 0)
			{
				go.m_IsAsset = true;
				return;
			}
			s_Objects.Add(go);
			go.m_Scene = s_Building > 0 ? s_BuildScene : s_ActiveScene;
			if (s_Building > 0)
			{
				s_BuildList.Add(go);
			}
		}

		private static bool CanRun(GameObject go) { return s_Building == 0 && !go.m_IsAsset && !go.m_Destroyed; }

		internal static List<Object> FindActive(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					list.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						list.Add(c);
					}
				}
			}
			return list;
		}

		internal static Object LoadResource(string path)
		{
			Object o;
			Func<Object> load;
			if (!s_Resources.TryGetValue(path, out o) && s_ResourceLoaders.TryGetValue(path, out load))
			{
				s_AssetDepth++;
				try
				{
					o = load();
				}
				finally
				{
					s_AssetDepth--;
				}
				s_Resources[path] = o;
			}
			return o;
		}

		internal static List<string> ResourcePaths { get { return new List<string>(s_ResourceLoaders.Keys); } }

		internal static void UnloadResource(Object asset)
		{
			foreach (string path in ResourcePaths)
			{
				if (s_Resources.TryGetValue(path, out Object o) && ReferenceEquals(o, asset))
				{
					s_Resources.Remove(path);
				}
			}
		}

		internal static void BuildScene(string name)
		{
			Action build;
			if (!s_SceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' is not registered");
				return;
			}
			s_LoadedScenes.Add(name);
			s_ActiveScene = s_ActiveScene ?? name;
			string prevScene = s_BuildScene;
			List<GameObject> prevList = s_BuildList, created = new List<GameObject>();
			s_BuildScene = name;
			s_BuildList = created;
			s_Building++;
			try
			{
				build();
			}
			finally
			{
				s_Building--;
				s_BuildScene = prevScene;
				s_BuildList = prevList;
			}
			foreach (GameObject go in created)
			{
				if (CanRun(go) && go.activeInHierarchy)
				{
					ActivateComponents(go);
				}
			}
		}

		internal static bool UnloadScene(string name)
		{
			if (!s_LoadedScenes.Remove(name))
			{
				return false;
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene == name)
				{
					DestroyNow(go);
				}
			}
			if (s_ActiveScene == name)
			{
				s_ActiveScene = s_LoadedScenes.Count > 0 ? s_LoadedScenes[0] : null;
			}
			return true;
		}

		// ---- lifecycle: Awake once on first activation, OnEnable/OnDisable as the behaviour becomes live or stops being.

		internal static void ActivateTree(GameObject root)
		{
			if (CanRun(root) && root.activeInHierarchy)
			{
				Activate(root);
			}
		}

		private static void Activate(GameObject go)
		{
			ActivateComponents(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf && !child.m_Destroyed && go.activeInHierarchy)
				{
					Activate(child.m_GameObject);
				}
			}
		}

		private static void ActivateComponents(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					return;
				}
				if (c is MonoBehaviour mb && !mb.m_Destroyed)
				{
					ActivateBehaviour(mb);
				}
				else if (c is ParticleSystem ps && ps.playOnAwake)
				{
					ps.Play(false);
				}
			}
		}

		private static void ActivateBehaviour(MonoBehaviour mb)
		{
			if (!mb.m_EngineAwake)
			{
				mb.m_EngineAwake = true;
				Send(mb, Life(mb).Awake);
			}
			if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				Enable(mb);
			}
		}

		private static void Enable(MonoBehaviour mb)
		{
			if (!mb.m_EngineEnabled)
			{
				mb.m_EngineEnabled = true;
				Send(mb, Life(mb).OnEnable);
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.m_EngineEnabled)
			{
				mb.m_EngineEnabled = false;
				Send(mb, Life(mb).OnDisable);
			}
		}

		private static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					Disable(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Deactivate(child.m_GameObject);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && CanRun(c.m_GameObject) && c.m_GameObject.activeInHierarchy)
			{
				ActivateBehaviour(mb);
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_EngineAwake || !CanRun(mb.m_GameObject) || !mb.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.m_Enabled)
			{
				Enable(mb);
			}
			else
			{
				Disable(mb);
			}
		}

		/// <summary>After SetActive or SetParent: runs activation or deactivation if activeInHierarchy changed.</summary>
		internal static void OnHierarchyChanged(GameObject go, bool wasActive)
		{
			if (!CanRun(go))
			{
				return;
			}
			bool active = go.activeInHierarchy;
			if (active && !wasActive)
			{
				Activate(go);
			}
			else if (!active && wasActive)
			{
				Deactivate(go);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				DestroyObject(go);
			}
			else if (comp is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				Disable(mb);
				if (mb.m_EngineAwake)
				{
					Send(mb, Life(mb).OnDestroy);
				}
			}
			if (comp != null && !(comp is Transform))
			{
				comp.m_GameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else if (go == null && comp == null)
			{
				obj.m_Destroyed = true;
			}
		}

		/// <summary>OnDisable on the tree's live behaviours, then OnDestroy on those that woke, then the tree is gone.</summary>
		private static void DestroyObject(GameObject go)
		{
			if (go.m_Destroying)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go.m_Transform, tree);
			foreach (GameObject g in tree)
			{
				g.m_Destroying = true;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						StopCoroutines(mb);
						Disable(mb);
					}
				}
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.m_EngineAwake)
					{
						Send(mb, Life(mb).OnDestroy);
					}
				}
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null)
			{
				parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
			}
			foreach (GameObject g in tree)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
				}
			}
		}

		private static void CollectTree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children)
			{
				CollectTree(child, list);
			}
		}

		// ---- coroutines: stepped once a frame after Update, stopped when their object is deactivated or destroyed.

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine };
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			try
			{
				if (co.m_Routine.MoveNext())
				{
					co.m_Wait = co.m_Routine.Current;
					return;
				}
			}
			catch (Exception e)
			{
				ExceptionCount++;
				Debug.LogException(e);
			}
			co.m_Done = true;
		}

		private static bool Ready(object wait)
		{
			if (wait is WaitForSecondsRealtime w)
			{
				return Time.s_Realtime >= w.m_Until - 1E-06;
			}
			return !(wait is Coroutine c) || c.m_Done;
		}

		private static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner == (object)mb)
				{
					co.m_Done = true;
				}
			}
		}
	}
}
