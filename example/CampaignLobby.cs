using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The campaign character select of the lobby, behind the main menu's Campaign button.</summary>
	public static class CampaignLobby
	{
		public static void Build(Transform root, MainMenuPanel mainMenu)
		{
		}
	}
}
