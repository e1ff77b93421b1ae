using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ElneRex.ZendeNor;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game as the host does, in a fresh data folder. The engine is one static world, so
	/// the tests run one at a time.
	/// </summary>
	public static class Start
	{
		public static string NewDataFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public static void Game(string dataPath = null)
		{
			GameHost.Start(dataPath ?? NewDataFolder());
			ForgetGoneSocialAgent();
		}

		/// <summary>
		/// Each start here is a new app in a process that ran the game before: the game's static registry
		/// of the native social agent forgets the agent of the world that is gone, as a fresh process would.
		/// </summary>
		static void ForgetGoneSocialAgent()
		{
			FieldInfo agent = typeof(cNativeSocial).GetField("g_Agent", BindingFlags.NonPublic | BindingFlags.Static);
			if (agent.GetValue(null) is UnityEngine.Object gone && gone == null)
			{
				agent.SetValue(null, new NoNativeSocialAgent());
				typeof(cNativeSocial).GetField("g_WaitingList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<Action>());
			}
		}

		/// <summary>Runs frames until condition holds; false if it still doesn't after maxFrames.</summary>
		public static bool WaitFor(Func<bool> condition, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Engine.Frame();
			}
			return condition();
		}
	}

	/// <summary>
	/// What the tests share: reaching the title as a new or returning player, pressing, waiting for the
	/// pages to settle, and reading what the game shows.
	/// </summary>
	public static class Play
	{
		public static cMasterManager Master { get { return cMasterManager.GetInstance(); } }
		public static cUIManager Ui { get { return Master.m_UIManager; } }

		public static bool Settled()
		{
			return Master != null && Master.m_GameManager != null && !Ui.IsTransitioning() && !Master.m_GameManager.IsTransitioning();
		}

		public static bool OnTitle()
		{
			return Settled() && Master.m_GameManager.m_State == cGameManager.eState.TITLE_SCREEN && Ui.IsPageActive(cPage.ePage.TITLE_SCREEN);
		}

		/// <summary>Starts the game (in a fresh folder unless given) and runs until the title is up and still.</summary>
		public static void Title(string dataPath = null)
		{
			Start.Game(dataPath);
			Assert.True(Start.WaitFor(OnTitle, 1200), "title");
		}

		/// <summary>
		/// A player back for another session with these tutorials behind them and runs completed, saved
		/// as the game saves them on pause; returns the data folder.
		/// </summary>
		public static string Returning(int runs, params cTutorialManager.eTutorialIndex[] completed)
		{
			string path = Start.NewDataFolder();
			Title(path);
			foreach (cTutorialManager.eTutorialIndex tutorial in completed)
			{
				Master.m_SaveDataPlayer.GetSaveData().SetHasCompletedTutorial((int)tutorial, true);
			}
			cSaveDataComponent_Stats.GetInstance().GetSaveData().m_SavedStats[(int)cSaveDataComponent_Stats.eStats.RUNS_COMPLETED] = runs;
			GameHost.Quit();
			Title(path);
			return path;
		}

		/// <summary>Past the first title tutorials: the title greets with nothing and plays straight away.</summary>
		public static string Veteran(int runs = 0)
		{
			return Returning(runs, cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON, cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT, cTutorialManager.eTutorialIndex.TUTORIAL_CHARACTER_SELECT);
		}

		/// <summary>Presses once no page is animating (a page's buttons are locked while it comes in).</summary>
		public static void Press(string name)
		{
			Assert.True(Start.WaitFor(() => !Ui.IsTransitioning(), 300), "pages settle");
			Assert.True(GameHost.Press(name), name);
		}

		public static void Settle()
		{
			Assert.True(Start.WaitFor(Settled, 300));
		}

		public static bool Shown(cPage.ePage page)
		{
			return Ui.IsPageActive(page);
		}

		/// <summary>Waits until the page is up and the pages are still, so its buttons take a press.</summary>
		public static bool Shows(cPage.ePage page, int maxFrames = 300)
		{
			return Start.WaitFor(() => Settled() && Shown(page), maxFrames);
		}

		public static bool HeroIn(string state)
		{
			return cDungeon_PlayerController.GetInstance().GetPlayer().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		/// <summary>
		/// Taps to play and stands still until the camera catches the idle hero, who is crushed, and the
		/// continue page is up.
		/// </summary>
		public static void DieInTheDungeon(Action whilePlaying = null)
		{
			GameHost.Tap(540f, 960f);
			Assert.True(Start.WaitFor(() => cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING, 120));
			if (whilePlaying != null)
			{
				whilePlaying();
			}
			Assert.True(Start.WaitFor(() => cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_DYING, 3000));
			Assert.True(HeroIn("death_squashed"));
			Assert.True(Shows(cPage.ePage.CONTINUE_SCREEN));
		}

		public static void GiveUpToResults()
		{
			Press("CONTINUE_SCREEN_GIVE_UP");
			Assert.True(Shows(cPage.ePage.RESULTS_SCREEN, 120));
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static int Balance(string id)
		{
			return ElneRex.Store.cFatStoreManager.GetInstance().GetItemBalance(id);
		}

		public static int TempStat(cSaveDataComponent_Stats.eStats stat)
		{
			return cSaveDataComponent_Stats.GetInstance().GetStatAsInt(stat, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
		}

		/// <summary>What the game printed while action ran.</summary>
		public static string Output(Action action)
		{
			TextWriter original = Console.Out;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(original);
			}
			return writer.ToString();
		}
	}
}
