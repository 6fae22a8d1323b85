using System.IO;
using System.Linq;
using UnityEngine;
using WandWars.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WandWars.Tests
{
	/// <summary>Starts the game the way the example does, in a fresh save folder, and drives it by keys and frames.</summary>
	public static class TestHost
	{
		public static GameHost Start()
		{
			// A random folder per run, so no save file is shared between tests.
			string dataPath = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			return Start(dataPath);
		}

		public static GameHost Start(string dataPath)
		{
			// A fresh process: the game's first-run flags and the random sequence are static, and xunit runs the classes in any order.
			SetStatic(typeof(GameLobby), "firstRun", true);
			// Seeded with 1, so every run draws the same random sequence.
			SetStatic(typeof(UnityEngine.Random), "random", new System.Random(1));
			SetStatic(typeof(MainMenuPanel), "firstLoad", true);
			var host = new GameHost(dataPath);
			host.Frames(5);
			return host;
		}

		/// <summary>Starts the game and passes the navigation instructions if they show, until the main menu takes input.</summary>
		public static GameHost StartAtMainMenu()
		{
			var host = Start();
			host.Frames(60);
			// C passes the instructions if they show.
			host.Press(KeyCode.C);
			host.Frames(120);
			return host;
		}

		static void SetStatic(System.Type type, string field, object value)
		{
			// GetField returns null for a missing or renamed field, and SetValue then throws.
			type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
		}

		public static void Keys(this GameHost host, params string[] lines)
		{
			foreach (var line in lines)
				host.Feed(line);
		}

		public static bool Shows(string text)
		{
			// Matches a whole visible text, not a substring.
			return GameHost.VisibleTexts.Contains(text);
		}
	}
}
