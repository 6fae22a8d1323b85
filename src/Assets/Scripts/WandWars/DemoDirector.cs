using System;
using Staple;

namespace WandWars
{
	public static class DemoDirector
	{
		/// <summary>Starts the tutorial (from the main menu's Tutorial button).</summary>
		public static void StartDemo()
		{
			GameLobby.Instance.CreateTutorialState();
		}

		public static GameState CreateTrialsState() { throw new NotImplementedException(); }
	}

}
