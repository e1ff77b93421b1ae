using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonDebug
	{
		readonly Xunit.Abstractions.ITestOutputHelper m_Out;
		public DungeonDebug(Xunit.Abstractions.ITestOutputHelper o) { m_Out = o; }

		void Print(string what)
		{
			cDungeon_Manager d = cDungeon_Manager.GetInstance();
			if (d == null) { m_Out.WriteLine(what + ": no dungeon " + cMasterManager.GetInstance().m_GameManager.m_State); return; }
			Vector3 h = cDungeon_PlayerController.GetInstance().transform.position;
			cDungeon_Set set = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(h);
			cDungeon_Tile t = set == null ? null : set.GetTileAtWorldPosition(h);
			var info = cDungeon_PlayerController.GetInstance().GetPlayer().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			m_Out.WriteLine(what + ": " + cMasterManager.GetInstance().m_GameManager.m_State + " " + d.GetState() + " hero " + h + " set " + (set == null ? "-" : set.name) + " tile " + (t == null ? "none" : t.GetTileType().ToString()) + " score " + d.GetScore() + " coins " + d.GetCoinsCollected() + " dies " + info.IsName("death_hurty_bum") + info.IsName("death_squashed"));
		}

		[Fact]
		public void Explore()
		{
			string path = Start.NewDataFolder();
			Start.Game(path);
			Start.WaitFor(() => cDungeon_Manager.GetInstance() != null && cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN) && !cMasterManager.GetInstance().m_GameManager.IsTransitioning() && !cMasterManager.GetInstance().m_UIManager.IsTransitioning(), 900);
			if (Environment.GetEnvironmentVariable("RETURN") != null)
			{
				foreach (cTutorialManager.eTutorialIndex tutorial in cMasterManager.GetInstance().m_TutorialManager.m_TitleScreenTutorialOrder)
					cSaveDataComponent_Player.GetInstance().GetSaveData().SetHasCompletedTutorial((int)tutorial, true);
				GameHost.Quit();
				Start.Game(path);
				Start.WaitFor(() => cDungeon_Manager.GetInstance() != null && cMasterManager.GetInstance().m_UIManager.IsPageActive(cPage.ePage.TITLE_SCREEN) && !cMasterManager.GetInstance().m_GameManager.IsTransitioning() && !cMasterManager.GetInstance().m_UIManager.IsTransitioning(), 900);
			}
			foreach (string step in (Environment.GetEnvironmentVariable("SCRIPT") ?? "t").Split(' '))
			{
				if (step == "t") { GameHost.Tap(540, 960); GameHost.Wait(14); }
				else if (step == "r") { GameHost.Swipe("right"); GameHost.Wait(14); }
				else if (step == "l") { GameHost.Swipe("left"); GameHost.Wait(14); }
				else if (step == "d") { GameHost.Swipe("down"); GameHost.Wait(14); }
				else if (step.StartsWith("w")) { GameHost.Wait(int.Parse(step.Substring(1))); }
				else { GameHost.Press(step); GameHost.Wait(10); }
				Print(step);
			}
			m_Out.WriteLine("exceptions " + Engine.ExceptionCount);
			m_Out.WriteLine(GameHost.State());
		}
	}
}
