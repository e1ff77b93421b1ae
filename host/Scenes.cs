using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The scenes and Resources the build would hold, built in code: the project's components with the
	/// Inspector values their code reads, and blank placeholders for art. Each scene has its own file.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.SetLayerName(8, "Player");
			Engine.RegisterScene("Loading", BuildLoading);
			Engine.RegisterScene("Main", BuildMain);
			Engine.RegisterScene("Dungeon", BuildDungeon);
			Engine.RegisterScene("Dungeon_Aztec", () => BuildDungeonEnvironment(eDungeonEnvironments.AZTEC));
			Engine.RegisterScene("Dungeon_Island", () => BuildDungeonEnvironment(eDungeonEnvironments.ISLAND));
			Engine.RegisterScene("Dungeon_Deck", () => BuildDungeonEnvironment(eDungeonEnvironments.DECK));
			RegisterResources();
		}

		/// <summary>
		/// The build's first scene: the master manager, the platform wrapper and the save data, all kept
		/// across loads, and the loading bar that streams in Main and the dungeon.
		/// </summary>
		static void BuildLoading()
		{
			Build.Go("MasterManager", null, typeof(cMasterManager));
			GameObject fatApp = Build.Go("FatApp", null, typeof(cDontDestroyOnLoad));
			Build.Add<ElneRex.FatApp>(fatApp, "m_GameName", "Pirate Game", "m_P4Version", 1, "m_AndroidPackageName", "com.example.pirates");
			Build.Go("SaveData", null, typeof(ElneRex.SaveData.cSaveDataManager), typeof(cSaveDataComponent_Stats), typeof(cSaveDataComponent_Player), typeof(cSaveDataComponent_Achievements));

			GameObject canvas = Build.Ui("LoadingCanvas", null, typeof(Canvas));
			GameObject background = Build.Ui("Background", canvas.transform, typeof(Image));
			GameObject bar = Build.Ui("ProgressBar", background.transform, typeof(Image));
			Build.Add<cLoadingScreen>(canvas, "m_ProgressBarFillImage", bar.GetComponent<Image>());
		}
	}
}
