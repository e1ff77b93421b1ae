// Stand-in for the Unity engine (UnityEngine): Time, Random, PlayerPrefs, Application, Screen, QualitySettings, Debug, LayerMask, Input, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Frame time; the host's Engine.Frame advances it by a fixed step.</summary>
	public static class Time
	{
		internal static float s_TimeScale = 1f;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_Time;
		internal static double s_Realtime;

		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		/// <summary>
		/// A fixed 0.02 with no setter. In Unity this is the settable physics step, 0.02 by
		/// default.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)s_Time; } }
		/// <summary>
		/// Advances only by the host's steps, not by the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

		internal static void Advance(float step)
		{
			s_UnscaledDeltaTime = step;
			s_DeltaTime = step * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Realtime += step;
		}
	}

	/// <summary>Xorshift128 generator; Range(int,int) excludes max, Range(float,float) includes it.</summary>
	public static class Random
	{
		private static uint s_X, s_Y, s_Z, s_W;

		public static void InitState(int seed)
		{
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			long span = Math.Abs((long)max - min);
			int offset = (int)(Next() % (ulong)span);
			return max > min ? min + offset : min - offset;
		}
	}

	/// <summary>Key/value store written through to a file in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		private static string FilePath { get { return Path.Combine(Application.s_PersistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]), v = Unescape(parts[2]);
				s_Values[key] = parts[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		private static void Set(string key, object value)
		{
			s_Values[key] = value;
			// Every set rewrites the whole file at once, where Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>The running application as the host set it up (an Android phone on Wi-Fi by default).</summary>
	public static class Application
	{
		internal static string s_PersistentDataPath;
		internal static RuntimePlatform s_Platform = RuntimePlatform.Android;

		public static string persistentDataPath { get { return s_PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static RuntimePlatform platform { get { return s_Platform; } }
		public static bool isMobilePlatform { get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string productName { get { return "Game"; } }

		/// <summary>
		/// Only prints the address to standard output, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>Writes a PNG of the screen's size (blank: nothing is drawn); a relative name goes under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			// superSize is ignored, where Unity multiplies the screenshot's size by it.
			string path = Path.Combine(s_PersistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false).EncodeToPNG());
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	/// <summary>The screen: the host's display size, changed by SetResolution.</summary>
	public static class Screen
	{
		internal static int s_DisplayWidth = 1080, s_DisplayHeight = 1920;
		internal static int s_Width = 1080, s_Height = 1920;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_DisplayWidth, height = s_DisplayHeight, refreshRate = 60 }; } }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		internal static int s_Level = 2;

		public static string[] names { get { return new string[] { "LOW", "MEDIUM", "HIGH" }; } }
		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, 2); }
	}

	/// <summary>Logging: one line each on standard output, with the level.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception)
		{
			Console.WriteLine("[Exception] " + exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine(exception);
		}
	}

	public struct LayerMask
	{
		internal static readonly string[] s_Names = new string[32];

		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
		}

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift = 304,
		RightControl = 305, LeftControl = 306
	}

	/// <summary>This frame's touches and keys, as the host set them.</summary>
	public static class Input
	{
		private static Touch[] s_Touches = new Touch[0];
		private static KeyCode[] s_Keys = new KeyCode[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKey(KeyCode key) { return Array.IndexOf(s_Keys, key) >= 0; }
		/// <summary>
		/// Same test as GetKey here, so a key set for several frames in a row reports down on each
		/// of them. In Unity, GetKeyDown is true only in the frame the key was pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(s_Keys, key) >= 0; }

		/// <summary>Host: the input of the next frame (keys are down, and pressed, for that frame only); cleared after it.</summary>
		public static void SetFrameInput(Touch[] touches, KeyCode[] keysDown)
		{
			s_Touches = touches ?? new Touch[0];
			s_Keys = keysDown ?? new KeyCode[0];
		}

		internal static void Clear() { SetFrameInput(null, null); }
	}
}
