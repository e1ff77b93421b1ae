namespace Host
{
	// Placeholder until the Main scene is written (delete this file when ScenesMain.cs defines these).
	public static partial class Scenes
	{
		static void BuildMain() { }
		static void RegisterResources() { }
	}
}
