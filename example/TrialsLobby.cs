/*
 * Builds the hidden Trials character-select panel with one box and a hidden leaderboard browser,
 * and makes the main menu's Trials button open it. The browser's entry template goes under its own
 * "TrialsPrefabs" node, separate from the lobby's "Prefabs" node.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>
	/// The Trials character select of the lobby, behind the main menu's Trials button: one box (Accept starts the Trials)
	/// and the leaderboard browser (X when the leaderboard service is ready).
	/// </summary>
	public static class TrialsLobby
	{
		public static void Build(Transform root, MainMenuPanel mainMenu)
		{
			var prefabs = Ui.Node("TrialsPrefabs", root);
			EngineLoop.MakePrefab(prefabs);

			var panel = Ui.Panel<TrialsCharacterSelection>("TrialsCharacterSelection", root);
			var box = Ui.Add<CharacterSelectionBox>("Player1", panel.transform);
			box.gameObject.AddComponent<AudioSource>();
			box.Portrait = Ui.Add<Image>("Portrait", box.transform);
			box.Name = Ui.Label(box.transform, "");
			box.ArrowLeft = Arrow(box.transform);
			box.ArrowRight = Arrow(box.transform);
			box.AcceptButton = Ui.Add<UIDeviceButton>("Accept", box.transform);
			box.ReadyGraphic = Ui.Node("Ready", box.transform);
			// Confirming a character in the box calls the panel's StartGame directly.
			box.OnCharacterConfirm.AddListener(panel.StartGame);
			panel.LeaderboardButton = Ui.Button(panel.transform, "Leaderboard (V)");
			panel.LeaderboardBrowser = Browser(panel.transform, prefabs.transform);
			// The panel stays hidden until the Trials button moves the menu to it.
			panel.gameObject.SetActive(false);

			// First throws InvalidOperationException if no carousel button is named "Trials", so
			// LobbyScene must build the carousel before this runs.
			mainMenu.MainMenuCarousel.Buttons.First(b => b.name == "Trials").OnSelect.AddListener(() =>
			{
				mainMenu.SetNextPanel(panel);
				mainMenu.Next();
			});
		}

		/// <summary>
		/// Builds a UIArrow with an Image to flash, matching LobbyScene's arrow.
		/// </summary>
		static UIArrow Arrow(Transform parent)
		{
			var arrow = Ui.Add<UIArrow>("Arrow", parent);
			arrow.FlashableImage = arrow.gameObject.AddComponent<Image>();
			return arrow;
		}

		static LeaderboardBrowser Browser(Transform parent, Transform prefabs)
		{
			var go = Ui.Node("LeaderboardBrowser", parent);
			go.AddComponent<CanvasGroup>();
			var browser = go.AddComponent<LeaderboardBrowser>();
			browser.Carousel = Ui.Add<SimpleCarousel>("Board", go.transform);
			browser.Carousel.ValueText = Ui.Label(browser.Carousel.transform, "");
			browser.EntryContainer = Ui.Node("Entries", go.transform).transform;
			browser.EntryPrefab = Entry(prefabs);
			browser.LoadingGraphic = Ui.Label(go.transform, "Loading...").gameObject;
			// The loading text starts hidden.
			browser.LoadingGraphic.SetActive(false);
			browser.UpArrow = Ui.Button(go.transform, "Up");
			browser.DownArrow = Ui.Button(go.transform, "Down");
			browser.BackButton = Ui.Button(go.transform, "Back (X)");
			// The browser is deactivated only after all its parts are attached.
			go.SetActive(false);
			return browser;
		}

		static LeaderboardBrowserEntry Entry(Transform prefabs)
		{
			var entry = Ui.Add<LeaderboardBrowserEntry>("Entry", prefabs);
			// Every visible part of an entry sits under its "Row" container.
			entry.Container = Ui.Node("Row", entry.transform);
			var row = entry.Container.transform;
			entry.Background = Ui.Add<Image>("Background", row);
			entry.Portrait = Ui.Add<Image>("Portrait", row);
			entry.Rank = Ui.Label(row, "");
			entry.Name = Ui.Label(row, "");
			entry.Score = Ui.Label(row, "");
			entry.TrialNumber = Ui.Label(row, "");
			// The entry gets a single blank background sprite, plus a separate blank highlight
			// sprite.
			entry.BackgroundSprites = new[] { new Sprite() };
			entry.HighlightedSprite = new Sprite();
			return entry;
		}
	}
}
