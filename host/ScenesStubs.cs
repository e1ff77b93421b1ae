namespace Host
{
	// Scenes not yet built (work in progress).
	public static partial class Scenes
	{
		static void BuildMain() { }
		static void BuildDungeon() { }
		static void BuildDungeonEnvironment(eDungeonEnvironments environment) { }
		static void RegisterResources() { }
	}
}
