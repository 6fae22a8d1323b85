using System.Linq;
using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The lobby scene: the main menu and the panels behind it, wired as the game's scene does.</summary>
	public static class LobbyScene
	{
		public static void Build(Transform root)
		{
			var instructions = Ui.Add<NavigationInstructions>("NavigationInstructions", root);
			instructions.gameObject.AddComponent<CanvasGroup>();
			Ui.Label(instructions.transform, "Use the arrow keys to move, C or Return to accept, X or Escape to go back");
			instructions.ZButton = Ui.Button(instructions.transform, "Press C");
			instructions.gameObject.SetActive(false);

			var mainMenu = Ui.Panel<MainMenuPanel>("MainMenuPanel", root);
			mainMenu.MenuContainer = Ui.Node("MenuContainer", mainMenu.transform);
			mainMenu.NavigationInstructions = instructions;
			mainMenu.MainMenuCarousel = Ui.Carousel("MainMenuCarousel", mainMenu.MenuContainer.transform,
				"Versus", "Campaign", "Trials", "Tutorial", "Settings", "Quit");
			var buttons = mainMenu.MainMenuCarousel.Buttons;
			mainMenu.TutorialButton = buttons.First(b => b.name == "Tutorial");
			mainMenu.QuitButton = buttons.First(b => b.name == "Quit");
			mainMenu.TutorialButton.OnSelect.AddListener(mainMenu.Tutorial);
			mainMenu.QuitButton.OnSelect.AddListener(mainMenu.Quit);

			CampaignLobby.Build(root, mainMenu);
			TrialsLobby.Build(root, mainMenu);
		}
	}
}
