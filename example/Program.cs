using System;
using System.IO;

namespace WandWars.Example
{
	/// <summary>
	/// Starts the game and feeds it keys from standard input: one key name per line (C, Return, X, V, Space,
	/// LeftArrow, RightArrow, UpArrow, DownArrow, Escape, ...) or "wait N" to run N frames.
	/// After each line it prints the game state, the current panel and the visible texts.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "wandwars-save");
			var host = new GameHost(dataPath);
			host.Frames(5);
			Console.WriteLine(host.Describe());

			string line;
			while (!host.Quit && (line = Console.ReadLine()) != null)
			{
				host.Feed(line.Trim());
				Console.WriteLine(host.Describe());
			}

			if (host.Quit)
				Console.WriteLine("quit");
			return 0;
		}
	}
}
