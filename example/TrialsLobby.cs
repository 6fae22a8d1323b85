using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The Trials character select of the lobby, behind the main menu's Trials button.</summary>
	public static class TrialsLobby
	{
		public static void Build(Transform root, MainMenuPanel mainMenu)
		{
		}
	}
}
