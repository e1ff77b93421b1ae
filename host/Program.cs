using System;

namespace Host
{
	/// <summary>
	/// Starts the game and reads one command a line from standard input (see README.md).
	/// Usage: dotnet run --project host [-- --data DIR]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = GameHost.DefaultDataPath();
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data")
				{
					dataPath = args[i + 1];
				}
			}

			GameHost.Start(dataPath);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!GameHost.Execute(line))
				{
					break;
				}
			}
			GameHost.Quit();
			return 0;
		}
	}
}
