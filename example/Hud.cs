/*
 * Builds the HUD kept on the Game object: the announcer, the HUD canvas with round scores, the
 * pause dialog, the score screen and the skip prompt. All of these are switched off, and the
 * versus, Hexout and speech-bubble prefabs are stored in game.Resources. One "Option" MenuButton
 * prefab is the option template for both dialogs and for the stage selector. game.Resources must
 * already be set when Build runs, because the last three prefabs are written into it.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>The persistent HUD objects on the Game object, handed to every match, and the HUD prefabs of GlobalResources.</summary>
	public static class Hud
	{
		public static void Build(Game game)
		{
			var root = game.transform;
			var option = Prefab("Option").AddComponent<MenuButton>();
			option.ButtonText = Ui.Label(option.transform, "");

			game.Announcer = Ui.Add<AnnouncerController>("Announcer", root);
			game.Announcer.Text = Ui.Label(game.Announcer.transform, "");

			game.HUDCanvas = Ui.Add<Canvas>("HUDCanvas", root);
			var roundScore = Ui.Add<RoundScoreModule>("RoundScore", game.HUDCanvas.transform);
			// The round score and the Hexout HUD each get their own separate set of four modules.
			roundScore.Modules = Modules(roundScore.transform);

			game.PauseDialog = Dialog("PauseDialog", root, option);

			var score = game.ScoreScreen = Ui.Add<ScoreScreen>("ScoreScreen", root);
			score.Panels = Ui.Node("Panels", score.transform).transform;
			score.Options = Dialog("Options", score.transform, option);
			score.Progress = Ui.Node("Progress", score.transform).transform;
			score.PanelPrefab = ScorePanel();
			score.StageSelectPrefab = StageSelect(option);

			game.SkipInstructions = Ui.Add<SkipInstructions>("SkipInstructions", root);
			Ui.Label(game.SkipInstructions.transform, "SKIP");
			game.SkipInstructions.DeviceButton = DeviceButton(game.SkipInstructions.transform);

			// These objects are switched off only after all their children are attached, so none
			// of them shows until something activates it.
			foreach (Component hud in new Component[] { game.Announcer, game.HUDCanvas, game.PauseDialog, score, game.SkipInstructions })
				hud.gameObject.SetActive(false);

			var versus = Prefab("VersusScreen").AddComponent<VersusScreen>();
			versus.Names = Ui.Label(versus.transform, "");
			game.Resources.VersusScreenPrefab = versus;

			var hexout = Prefab("HexoutHud").AddComponent<HexoutHud>();
			hexout.Modules = Modules(hexout.transform);
			game.Resources.HexoutHudPrefab = hexout;

			var bubble = Prefab("SpeechBubble").AddComponent<CharacterSpeechBubble>();
			// The bubble's text and device button live together in a Speech value.
			bubble.Speech = new Speech { Text = Ui.Label(bubble.transform, ""), Button = DeviceButton(bubble.transform) };
			bubble.Speech.Button.gameObject.SetActive(false);
			game.Resources.SpeechBubble = bubble;
		}

		/// <summary>
		/// Each HUD prefab is created and then passed straight to EngineLoop.MakePrefab.
		/// </summary>
		static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			EngineLoop.MakePrefab(go);
			return go;
		}

		/// <summary>
		/// A dialog is the component plus an empty "Options" child stored as its option container.
		/// </summary>
		static Dialog Dialog(string name, Transform parent, MenuButton option)
		{
			var dialog = Ui.Add<Dialog>(name, parent);
			dialog.OptionPrefab = option;
			dialog.Options = Ui.Node("Options", dialog.transform).transform;
			return dialog;
		}

		static UIDeviceButton DeviceButton(Transform parent)
		{
			var button = Ui.Add<UIDeviceButton>("DeviceButton", parent);
			// Every device button built here is bound to Action1.
			button.ControlType = InputControlType.Action1;
			return button;
		}

		/// <summary>
		/// There are always four modules, named Module1 to Module4. Each has an empty name label
		/// and a score display that carries an Image and an empty text.
		/// </summary>
		static HUDModule[] Modules(Transform parent)
		{
			var modules = new HUDModule[4];
			for (int i = 0; i < modules.Length; i++)
			{
				modules[i] = Ui.Add<HUDModule>("Module" + (i + 1), parent);
				modules[i].Name = Ui.Label(modules[i].transform, "");
				modules[i].ScoreDisplay = Ui.Add<PlayerScoreDisplay>("Score", modules[i].transform);
				modules[i].ScoreDisplay.gameObject.AddComponent<Image>();
				modules[i].ScoreDisplay.Text = Ui.Label(modules[i].ScoreDisplay.transform, "");
			}
			return modules;
		}

		static PlayerScorePanel ScorePanel()
		{
			var panel = Prefab("PlayerScorePanel").AddComponent<PlayerScorePanel>();
			panel.gameObject.AddComponent<CanvasGroup>();
			panel.gameObject.AddComponent<AudioSource>();
			panel.HitsColor = Color.white;
			// Outs are tinted red (1, 0.3, 0.3), while hits stay white.
			panel.OutsColor = new Color(1f, 0.3f, 0.3f);
			panel.Place = Ui.Label(panel.transform, "");
			panel.Portrait = Ui.Add<Image>("Portrait", panel.transform);
			panel.StatsGroup = Ui.Add<CanvasGroup>("Stats", panel.transform);
			panel.Kills = Ui.Label(panel.StatsGroup.transform, "");
			panel.Posession = Ui.Label(panel.StatsGroup.transform, "");
			panel.Outs = Ui.Label(panel.StatsGroup.transform, "");
			panel.Points = Ui.Label(panel.StatsGroup.transform, "");
			// The cast throws InvalidCastException if the node's transform is not a RectTransform.
			panel.Banner = (RectTransform)Ui.Node("Banner", panel.transform).transform;
			// The banner's unfolded size is 200 by 400.
			panel.BannerUnfoldedSize = new Vector2(200f, 400f);
			panel.Crown = Ui.Node("Crown", panel.transform).transform;
			return panel;
		}

		static StageSelectPanel StageSelect(MenuButton option)
		{
			var panel = Prefab("StageSelectPanel").AddComponent<StageSelectPanel>();
			panel.StageSelectorPrefab = option;
			panel.StageImage = Ui.Add<Image>("StageImage", panel.transform);
			panel.Border = Ui.Add<Image>("Border", panel.transform);
			panel.Carousel = Ui.Carousel("StageCarousel", panel.transform);
			panel.Carousel.ArrowLeft = Ui.Add<UIArrow>("ArrowLeft", panel.Carousel.transform);
			panel.Carousel.ArrowRight = Ui.Add<UIArrow>("ArrowRight", panel.Carousel.transform);
			// Both carousel arrows get an Image as their flashable graphic.
			foreach (var arrow in new[] { panel.Carousel.ArrowLeft, panel.Carousel.ArrowRight })
				arrow.FlashableImage = arrow.gameObject.AddComponent<Image>();
			return panel;
		}
	}
}
