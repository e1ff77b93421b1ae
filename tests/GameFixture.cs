using System;
using System.IO;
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
}
