/*
 * Lays out the lobby under the scene root: camera components, hidden navigation instructions, a
 * main menu with a six-button carousel, and hidden character, mode, team, stage and settings
 * panels. A "Prefabs" node holds the templates stored on those panels. The panels chain through
 * NextPanel: Versus opens the character select, whose next panel is the mode select, which holds
 * the team panel and continues to the stage select. Campaign and Trials are built last, since they
 * look their carousel buttons up by name.
 */
using System.Collections.Generic;
using System.Linq;
using Staple.Cam;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>The lobby scene: the main menu and the panels behind it, wired as the game's scene does.</summary>
	public static class LobbyScene
	{
		public static void Build(Transform root)
		{
			// Scenes.Build deactivates the root before calling here, so the search must include
			// inactive children. Index 0 throws when no Camera exists.
			var camera = root.GetComponentsInChildren<Camera>(true)[0].gameObject;
			camera.AddComponent<CameraFollow>();
			camera.AddComponent<CameraController>();
			camera.AddComponent<GameRenderer>();

			var instructions = Ui.Add<NavigationInstructions>("NavigationInstructions", root);
			instructions.gameObject.AddComponent<CanvasGroup>();
			Ui.Label(instructions.transform, "Use the arrow keys to move, C or Return to accept, X or Escape to go back");
			instructions.ZButton = Ui.Button(instructions.transform, "Press C");
			// The instructions start hidden; the main menu keeps a reference to them.
			instructions.gameObject.SetActive(false);

			var mainMenu = Ui.Panel<MainMenuPanel>("MainMenuPanel", root);
			mainMenu.MenuContainer = Ui.Node("MenuContainer", mainMenu.transform);
			mainMenu.NavigationInstructions = instructions;
			mainMenu.MainMenuCarousel = Ui.Carousel("MainMenuCarousel", mainMenu.MenuContainer.transform,
				"Versus", "Campaign", "Trials", "Tutorial", "Settings", "Quit");
			var buttons = mainMenu.MainMenuCarousel.Buttons;
			// Tutorial and Quit call main-menu methods directly, while Versus, Settings, Campaign
			// and Trials set up a panel and then call Next.
			mainMenu.TutorialButton = buttons.First(b => b.name == "Tutorial");
			mainMenu.QuitButton = buttons.First(b => b.name == "Quit");
			mainMenu.TutorialButton.OnSelect.AddListener(mainMenu.Tutorial);
			mainMenu.QuitButton.OnSelect.AddListener(mainMenu.Quit);

			// This is one shared template node for the whole lobby; its children are prefabs
			// stored on panels, not shown objects.
			var prefabs = Ui.Node("Prefabs", root);
			EngineLoop.MakePrefab(prefabs);
			// The stage select is built first because both the team panel and the mode select
			// point their NextPanel at it.
			var stages = StageSelect(root, prefabs.transform);
			var versus = CharacterSelect(root);
			versus.NextPanel = ModeSelect(root, prefabs.transform, Teams(root, prefabs.transform, stages), stages);
			mainMenu.VersusPanel = versus;
			buttons.First(b => b.name == "Versus").OnSelect.AddListener(() =>
			{
				mainMenu.PlayerVersus();
				mainMenu.Next();
			});
			var settings = Settings(root, prefabs.transform);
			buttons.First(b => b.name == "Settings").OnSelect.AddListener(() =>
			{
				mainMenu.SetNextPanel(settings);
				mainMenu.Next();
			});

			CampaignLobby.Build(root, mainMenu);
			TrialsLobby.Build(root, mainMenu);
		}

		/// <summary>
		/// Returns its argument, so a panel can be built, hidden and returned in one expression.
		/// </summary>
		static T Hidden<T>(T panel) where T : Component
		{
			panel.gameObject.SetActive(false);
			return panel;
		}

		static UIArrow Arrow(Transform parent)
		{
			var arrow = Ui.Add<UIArrow>("Arrow", parent);
			arrow.FlashableImage = arrow.gameObject.AddComponent<Image>();
			return arrow;
		}

		static CharacterSelection CharacterSelect(Transform root)
		{
			var panel = Ui.Panel<CharacterSelection>("CharacterSelection", root);
			// Builds four boxes, Player1 to Player4, each with a "P1" to "P4" label and a bot
			// selection module.
			for (int i = 1; i <= 4; i++)
			{
				var box = Ui.Add<CharacterSelectionBox>("Player" + i, panel.transform);
				box.gameObject.AddComponent<AudioSource>();
				Ui.Label(box.transform, "P" + i);
				box.Portrait = Ui.Add<Image>("Portrait", box.transform);
				box.Name = Ui.Label(box.transform, "");
				box.ArrowLeft = Arrow(box.transform);
				box.ArrowRight = Arrow(box.transform);
				box.AcceptButton = Ui.Add<UIDeviceButton>("Accept", box.transform);
				box.ReadyGraphic = Ui.Node("Ready", box.transform);
				box.BotSelectionModule = Ui.Add<BotSelectionModule>("Bot", box.transform);
				box.BotSelectionModule.DifficultyText = Ui.Label(box.BotSelectionModule.transform, "");
			}
			return Hidden(panel);
		}

		static ModeSelectPanel ModeSelect(Transform root, Transform prefabs, Panel teams, Panel stages)
		{
			var panel = Ui.Panel<ModeSelectPanel>("ModeSelectPanel", root);
			var list = Ui.Node("Carousels", panel.transform).transform;
			// Enumerable.Range(0, 5) yields MatchType values 0 to 4, so the mode carousel gets
			// five buttons labelled by ToHumanName.
			panel.ModeCarousel = Ui.Carousel("Mode", list, Enumerable.Range(0, 5).Select(i => ((MatchType)i).ToHumanName()).ToArray());
			panel.MatchLengthCarousel = Ui.Carousel("MatchLength", list, "1", "3", "5", "7");
			panel.HexoutLengthCarousel = Ui.Carousel("HexoutLength", list, "3", "5", "10");
			// The rules carousel starts with no buttons, unlike the other carousels.
			panel.RulesetCarousel = Ui.Carousel("Rules", list);
			panel.RulesetButtonPrefab = Ui.Button(prefabs, "");
			// The ruleset button template also carries a LoadoutCharacter with three lines to say.
			var referee = panel.RulesetButtonPrefab.gameObject.AddComponent<LoadoutCharacter>();
			referee.ShitToSay = new List<string> { "Play fair!", "No hexing the ref!", "Those are the rules!" };
			panel.PlayButton = Ui.Button(panel.transform, "Play");
			panel.LoadoutButton = Ui.Button(panel.transform, "Edit Rules (V)");
			// The Done button and the loadout panel start hidden.
			panel.LoadoutBackButton = Hidden(Ui.Button(panel.transform, "Done (X)"));
			panel.LoadoutPanel = Hidden(Ui.Add<LoadoutPanel>("LoadoutPanel", panel.transform));
			panel.LoadoutPanel.Container = (RectTransform)Ui.Node("Rules", panel.LoadoutPanel.transform).transform;
			panel.LoadoutPanel.RowPrefab = Row(prefabs);
			panel.TeamPanel = teams;
			panel.NextPanel = stages;
			return Hidden(panel);
		}

		static TeamPanel Teams(Transform root, Transform prefabs, Panel stages)
		{
			var panel = Ui.Panel<TeamPanel>("TeamPanel", root);
			panel.Container = Ui.Node("Boxes", panel.transform).transform;
			panel.ReadyButton = Ui.Button(panel.transform, "Ready");
			panel.CPUSetupEnter = Ui.Button(panel.transform, "CPU Teams (V)");
			panel.CPUSetupBack = Hidden(Ui.Button(panel.transform, "Done (X)"));
			// These are four empty slots, and every entry is null.
			panel.CPUPortraits = new Sprite[4];
			// The team box template is created under the prefabs node, not under the panel.
			var box = Ui.Add<TeamSelectionBox>("TeamBox", prefabs);
			box.gameObject.AddComponent<Selectable>();
			box.Portrait = Ui.Add<Image>("Portrait", box.transform);
			box.TeamImage = Ui.Add<Image>("Team", box.transform);
			box.Outline = Ui.Add<Image>("Outline", box.transform);
			box.CPUDifficulty = Ui.Label(box.transform, "");
			box.ArrowLeft = Arrow(box.transform);
			box.ArrowRight = Arrow(box.transform);
			box.CPUArrowDown = Arrow(box.transform);
			box.CPUArrowUp = Arrow(box.transform);
			panel.TeamBoxPrefab = box;
			panel.NextPanel = stages;
			return Hidden(panel);
		}

		static StageSelectPanel StageSelect(Transform root, Transform prefabs)
		{
			var panel = Ui.Panel<StageSelectPanel>("StageSelectPanel", root);
			panel.Carousel = Ui.Carousel("Stages", panel.transform);
			// These arrows hang on the panel itself rather than on the carousel.
			panel.Carousel.ArrowLeft = Arrow(panel.transform);
			panel.Carousel.ArrowRight = Arrow(panel.transform);
			panel.StageImage = Ui.Add<Image>("Stage", panel.transform);
			panel.Border = Ui.Add<Image>("Border", panel.transform);
			panel.StageSelectorPrefab = Ui.Button(prefabs, "");
			return Hidden(panel);
		}

		static SettingsPanel Settings(Transform root, Transform prefabs)
		{
			var panel = Ui.Panel<SettingsPanel>("SettingsPanel", root);
			panel.SettingsContainer = (RectTransform)Ui.Node("Settings", panel.transform).transform;
			panel.ControlPrefab = Row(prefabs);
			return Hidden(panel);
		}

		/// <summary>
		/// Shared by the loadout rules and the settings controls: a selectable carousel row with
		/// empty label and value texts.
		/// </summary>
		static SimpleCarousel Row(Transform prefabs)
		{
			var row = Ui.Add<SimpleCarousel>("Row", prefabs);
			row.gameObject.AddComponent<Selectable>();
			row.Label = Ui.Label(row.transform, "");
			row.ValueText = Ui.Label(row.transform, "");
			return row;
		}
	}
}
