using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars.Example
{
	/// <summary>The scenes the game loads by name, built as the game's scene files lay them out.</summary>
	public static class Scenes
	{
		public static GameObject Build(string name)
		{
			var root = new GameObject(name);
			root.SetActive(false);
			Ui.Add<Camera>("Camera", root.transform);
			EventSystem.current = Ui.Add<EventSystem>("EventSystem", root.transform);
			if (name == "GameLobby")
				BuildLobby(root.transform);
			return root;
		}

		static void BuildLobby(Transform root)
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
		}
	}
}
