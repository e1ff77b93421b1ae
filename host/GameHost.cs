/*
 * Drives the game without a device. Start resets the engine with a data folder, presents it as an
 * Android device with a 1080 by 1920 screen, registers the scenes and loads Loading. After that,
 * each input helper builds one frame's touches or keys, steps Engine.Frame itself and leaves the
 * world for the next call. Execute turns one text command into those helpers, and State reads the
 * managers' singletons back as lines of text. Because every helper advances frames on its own,
 * commands run strictly in sequence, each one seeing the world the previous one left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ElneRex.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Does the engine's part: sets the data folder, platform and screen, registers the scenes and
	/// Resources, loads Loading first as the build would, then runs frames and turns commands into
	/// touches, clicks and keys.
	/// </summary>
	public static class GameHost
	{
		/// <summary>
		/// The fixed screen size. It is also passed to the Main scene's CanvasScaler as its
		/// reference resolution.
		/// </summary>
		public const int ScreenWidth = 1080;
		public const int ScreenHeight = 1920;

		public static string DefaultDataPath()
		{
			// Resolves against the process's current directory, so the relative folder "gamedata"
			// is found only when the host is started from the folder that holds it.
			return Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
		}

		public static void Start(string dataPath)
		{
			// Reset comes first so the data path is in place before anything is registered.
			// LoadScene must follow Scenes.Register, because "Loading" is only known once
			// registered.
			Engine.Reset(dataPath);
			Engine.Platform = RuntimePlatform.Android;
			Engine.SetScreenSize(ScreenWidth, ScreenHeight);
			Scenes.Register();
			Engine.LoadScene("Loading");
		}

		public static void Wait(int frames)
		{
			// A zero or negative count runs no frame.
			for (int i = 0; i < frames; i++)
			{
				Engine.Frame();
			}
		}

		/// <summary>A touch down at X,Y on one frame, up on the next, then a frame with no touch.</summary>
		public static void Tap(float x, float y)
		{
			// Each Touch call is its own frame, so a tap spans three frames: Began, Ended, then
			// one more.
			Touch(new Vector2(x, y), TouchPhase.Began);
			Touch(new Vector2(x, y), TouchPhase.Ended);
			Engine.Frame();
		}

		/// <summary>A finger moved a third of the screen in one direction over a few frames, then lifted.</summary>
		public static void Swipe(string direction)
		{
			// Example on the 1080 by 1920 screen: start is (540, 960) and "left" gives a delta of
			// (-360, 0). The finger is at (360, 960) after the first move and (180, 960) when it
			// lifts. "up" is positive y, since screen coordinates grow upwards.
			Vector2 start = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector2 delta;
			switch (direction)
			{
				case "left": delta = new Vector2(-Screen.width / 3f, 0f); break;
				case "right": delta = new Vector2(Screen.width / 3f, 0f); break;
				case "up": delta = new Vector2(0f, Screen.height / 3f); break;
				case "down": delta = new Vector2(0f, -Screen.height / 3f); break;
				default: throw new ArgumentException("swipe left, right, up or down");
			}
			// Four touch frames (Began, two Moved, Ended) plus one more make five in all. The
			// finger lifts where the last move ended, so the release adds no distance.
			Touch(start, TouchPhase.Began);
			Touch(start + delta * 0.5f, TouchPhase.Moved);
			Touch(start + delta, TouchPhase.Moved);
			Touch(start + delta, TouchPhase.Ended);
			Engine.Frame();
		}

		static void Touch(Vector2 position, TouchPhase phase)
		{
			// Finger id 0 on every phase lets the game follow one continuous finger from Began to
			// Ended. The key array is null, so no key is given in this frame.
			Touch touch = new Touch();
			touch.fingerId = 0;
			touch.position = position;
			touch.phase = phase;
			Input.SetFrameInput(new Touch[] { touch }, null);
			Engine.Frame();
		}

		/// <summary>
		/// Clicks the active object named name as the event system would on a tap: a Button's onClick
		/// (when interactable), a pointer-down handler, or with a value, drags a Slider or picks a Dropdown entry. Runs one
		/// frame after.
		/// </summary>
		public static bool Press(string name, float? value = null)
		{
			// Objects are searched in Engine.LiveObjects order. The first active object with that
			// name that handles something wins; a same-named object with nothing to handle is
			// passed over for the next one.
			foreach (GameObject go in Engine.LiveObjects)
			{
				if (go.name != name || !go.activeInHierarchy)
				{
					continue;
				}
				bool handled = false;
				// Every enabled behaviour implementing IPointerDownHandler gets a fresh event
				// before any Slider, Dropdown or Button on the same object acts.
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					if (!behaviour.enabled)
					{
						continue;
					}
					if (behaviour is IPointerDownHandler)
					{
						((IPointerDownHandler)behaviour).OnPointerDown(new PointerEventData(EventSystem.current));
						handled = true;
					}
				}
				Slider slider = go.GetComponent<Slider>();
				// A Slider or Dropdown changes only when a value is given. Without a value, the
				// object counts as pressed only through a pointer-down handler or a Button.
				if (slider != null && value.HasValue && slider.enabled && slider.IsInteractable())
				{
					slider.value = value.Value;
					handled = true;
				}
				Dropdown dropdown = go.GetComponent<Dropdown>();
				if (dropdown != null && value.HasValue && dropdown.enabled && dropdown.IsInteractable())
				{
					// The value is truncated, so "press LANGUAGE_DROPDOWN 1.7" selects entry 1.
					dropdown.value = (int)value.Value;
					handled = true;
				}
				Button button = go.GetComponent<Button>();
				// onClick listeners are invoked directly, with no pointer events, and after any
				// slider or dropdown change on the same object.
				if (button != null && button.enabled && button.IsInteractable())
				{
					button.onClick.Invoke();
					handled = true;
				}
				if (handled)
				{
					Engine.Frame();
					return true;
				}
			}
			// Reached only when no object qualified; Execute ignores the false result.
			Console.WriteLine("press: no active button named " + name);
			return false;
		}

		public static void Key(KeyCode key)
		{
			Input.SetFrameInput(null, new KeyCode[] { key });
			Engine.Frame();
		}

		public static void Pause(bool paused)
		{
			Engine.SendPause(paused);
			Engine.Frame();
		}

		/// <summary>The app goes to the background, then quits.</summary>
		public static void Quit()
		{
			// The pause goes out before Engine.Quit so its handlers run while the game is still
			// up. PlayerPrefs.Save comes last so anything those handlers wrote is kept.
			Engine.SendPause(true);
			Engine.Quit();
			PlayerPrefs.Save();
		}

		/// <summary>One command line; false on quit.</summary>
		public static bool Execute(string line)
		{
			// Example: "  tap 540 960 " splits into ["tap", "540", "960"]. A blank line, or one
			// starting with "#", is skipped and keeps the loop going.
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			try
			{
				switch (words[0])
				{
					// Arguments are read by index, so a missing one raises
					// IndexOutOfRangeException and a malformed one FormatException, both caught
					// below. Floats use the invariant culture so "0.5" parses on any locale. Keys
					// parse ignoring case, and an unknown key name throws ArgumentException.
					case "wait": Wait(words.Length > 1 ? int.Parse(words[1]) : 1); break;
					case "tap": Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
					case "swipe": Swipe(words[1]); break;
					case "press": Press(words[1], words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : (float?)null); break;
					case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
					case "pause": Pause(true); break;
					case "resume": Pause(false); break;
					case "state": Console.Write(State()); break;
					// Returns false without calling Quit, leaving shutdown to the caller.
					case "quit": return false;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
			return true;
		}

		/// <summary>The game state, shown pages, balances and score, one item a line.</summary>
		public static string State()
		{
			StringBuilder text = new StringBuilder();
			cMasterManager master = cMasterManager.GetInstance();
			cGameManager game = master != null ? master.m_GameManager : null;
			// LOADING covers every moment before the master manager or its game manager exists,
			// such as the frames spent in the Loading scene.
			text.AppendLine("state: " + (game != null ? game.m_State.ToString() : "LOADING"));
			if (master != null && master.m_UIManager != null)
			{
				List<string> pages = new List<string>();
				foreach (cPage.ePage page in Enum.GetValues(typeof(cPage.ePage)))
				{
					// A page is listed only when the UI manager has it loaded and active, in enum
					// order rather than draw order; NOT_SET is skipped.
					if (page != cPage.ePage.NOT_SET && master.m_UIManager.TryGetPage(page) != null && master.m_UIManager.IsPageActive(page))
					{
						pages.Add(page.ToString());
					}
				}
				text.AppendLine("pages: " + string.Join(" ", pages));
			}
			if (cFatStoreManager.GetInstance() != null)
			{
				cFatStoreManager store = cFatStoreManager.GetInstance();
				text.AppendLine("coins: " + store.GetItemBalance("currency_coins") + "  spades: " + store.GetItemBalance("currency_spades") + "  maps: " + store.GetItemBalance("currency_maps"));
			}
			if (cDungeon_Manager.GetInstance() != null)
			{
				text.AppendLine("dungeon: " + cDungeon_Manager.GetInstance().GetState() + "  score: " + cDungeon_Manager.GetInstance().GetScore());
				// Lists the inactive objects that carry either quality-disable component, which
				// shows what the current quality level has switched off.
				text.AppendLine("quality: " + master.GetQualityLevel() + "  art off: " + string.Join(" ", Engine.LiveObjects.FindAll(go => !go.activeSelf && (go.GetComponent<cDisableOnQuality>() != null || go.GetComponent<cDisableBasedOnQuality>() != null)).ConvertAll(go => go.name)));
			}
			if (cSailing_Manager.GetInstance() != null)
			{
				text.AppendLine("sailing: " + cSailing_Manager.GetInstance().GetCurrentState() + "  lane: " + cSailing_PlayerManager.GetInstance().m_CurrentLane);
			}
			if (cTreasureCaveManager.GetInstance() != null)
			{
				// The cave state is read by its field name through Build.Get.
				text.AppendLine("cave: " + Build.Get(cTreasureCaveManager.GetInstance(), "m_State"));
			}
			if (master != null && master.m_SaveDataPlayer != null)
			{
				text.AppendLine("run score: " + master.m_SaveDataStats.GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT) + "  high score: " + master.m_SaveDataPlayer.GetSaveData().GetHighScore());
			}
			return text.ToString();
		}
	}
}
