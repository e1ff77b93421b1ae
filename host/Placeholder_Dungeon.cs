using UnityEngine;

namespace Host
{
	// Placeholder until the dungeon scenes are written (delete this file when ScenesDungeon.cs defines these).
	public static partial class Scenes
	{
		static void BuildDungeon() { }
		static void BuildDungeonEnvironment(eDungeonEnvironments environment) { }
		internal static void RegisterDungeonResources() { }
		internal static GameObject CharacterPrefab(string soomlaId) { return null; }
	}
}
