using UnityEngine;

namespace Host
{
	// Placeholder until sailing, the cave and the screenshot tool are written (delete this file when ScenesSailing.cs defines these).
	public static partial class Scenes
	{
		internal static void RegisterSailingResources() { }
		internal static GameObject SailingTemplate() { return null; }
		internal static GameObject TreasureCaveTemplate() { return null; }
		internal static GameObject[] ShipPrefabs() { return new GameObject[0]; }
		internal static void BuildScreenshotTool() { }
	}
}
