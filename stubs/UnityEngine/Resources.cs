// Stand-in for the Unity engine (UnityEngine): Resources, AsyncOperation, SceneManager, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A load that finishes over a few frames (Engine.Frame ticks it).</summary>
	public class AsyncOperation
	{
		internal int m_Frames;
		internal int m_FramesLeft;
		internal Action m_OnDone;
		internal float m_Progress;
		internal bool m_Done;

		internal AsyncOperation(int frames, Action onDone)
		{
			m_Frames = frames;
			m_FramesLeft = frames;
			m_OnDone = onDone;
			Engine.s_Operations.Add(this);
		}

		public float progress { get { return m_Progress; } }
		public bool isDone { get { return m_Done; } }

		internal void Tick()
		{
			if (--m_FramesLeft > 0)
			{
				m_Progress = 0.9f * (m_Frames - m_FramesLeft) / (m_Frames - 1);
				return;
			}
			m_OnDone?.Invoke();
			m_Progress = 1f;
			m_Done = true;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		internal ResourceRequest(Object asset) : base(1, null) { m_Asset = asset; }

		public Object asset { get { return m_Asset; } }
	}

	/// <summary>Loads what the host registered under a path (Engine.RegisterResource), once; a GameObject loads as a prefab asset.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
		public static Object Load(string path, Type systemTypeInstance) { return Match(Load(path), systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Match(Load(path), typeof(T)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (string p in Engine.ResourcePaths)
			{
				if (path.Length == 0 || p == path || p.StartsWith(path.TrimEnd('/') + "/"))
				{
					T t = Load<T>(p);
					if (t != null)
					{
						list.Add(t);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The asset is loaded during this call, so asset is set before isDone turns true, and the
		/// request finishes on its first frame tick; Unity loads it in the background over as many
		/// frames as the load needs.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }

		public static void UnloadAsset(Object assetToUnload) { Engine.UnloadResource(assetToUnload); }

		private static Object Match(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o))
			{
				return o;
			}
			GameObject go = o as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal string m_Name;

		public string name { get { return m_Name; } }
		public bool isLoaded { get { return m_Name != null && Engine.s_LoadedScenes.Contains(m_Name); } }
	}

	/// <summary>Scenes the host registered (Engine.RegisterScene), built additively over a few frames.</summary>
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!Engine.s_SceneBuilders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			// Every load here takes a fixed three frame ticks (progress 0.45, then 0.9, then done
			// at 1), whatever the scene; in Unity the time depends on the scene.
			return new AsyncOperation(3, () =>
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (string loaded in Engine.s_LoadedScenes.ToArray())
					{
						UnloadScene(loaded);
					}
				}
				Engine.BuildScene(sceneName);
			});
		}

		/// <summary>Destroys the scene's objects at once, except those kept with DontDestroyOnLoad.</summary>
		public static bool UnloadScene(string sceneName) { return Engine.UnloadScene(sceneName); }

		public static Scene GetSceneByName(string name) { return new Scene { m_Name = Engine.s_LoadedScenes.Contains(name) ? name : null }; }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded)
			{
				return false;
			}
			Engine.s_ActiveScene = scene.m_Name;
			return true;
		}
	}
}
