using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using Staple;
using Staple.Cam;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class AudioWidgetTests
	{
		static GameObject Root()
		{
			var root = Ui.Node("Widgets", Staple.Scene.CurrentScene);
			root.SetActive(false);
			return root;
		}

		static Text Label(Component parent)
		{
			return Ui.Label(parent.transform, "");
		}

		static void Wire<T>(ListControl<T> control)
		{
			control.Text = Label(control);
			control.NextArrow = (RectTransform)Ui.Node("Next", control.transform).transform;
			control.PrevArrow = (RectTransform)Ui.Node("Prev", control.transform).transform;
		}

		[Fact]
		public void VibrateRumblesForItsTimeRestartingAndOnlyWhenEnabled()
		{
			var host = TestHost.Start();
			var keyboard = InputManager.Devices[0];
			InputVibrator.Instance.Vibrate(keyboard, 0.5f, 0.5f);
			Assert.Equal(0.5f, keyboard.VibrationIntensity);
			host.Frames(20);
			InputVibrator.Instance.Vibrate(keyboard, 0.8f, 0.5f);
			host.Frames(20);
			Assert.Equal(0.8f, keyboard.VibrationIntensity);
			host.Frames(15);
			Assert.Equal(0f, keyboard.VibrationIntensity);

			InputVibrator.Instance.Vibrate(null, 1f, 1f);
			Game.Settings.ControllerVibration = false;
			InputVibrator.Instance.Vibrate(keyboard, 1f, 1f);
			Assert.Equal(0f, keyboard.VibrationIntensity);

			Game.Settings.ControllerVibration = true;
			InputVibrator.Instance.Vibrate(keyboard, 1f, 1f);
			InputVibrator.Instance.gameObject.SetActive(false);
			Assert.Equal(0f, keyboard.VibrationIntensity);
		}

		[Fact]
		public void SelectedListControlsStepOncePerPushAndWrap()
		{
			var host = TestHost.Start();
			var root = Root();
			var rounds = Ui.Add<IntListControl>("Rounds", root.transform);
			Wire(rounds);
			foreach (int n in new[] { 1, 3, 5 })
				rounds.Options.Add(new IntListControl.Option { Label = n + " rounds", Value = n });
			var modes = Ui.Add<MatchTypeControl>("Modes", root.transform);
			Wire(modes);
			var carousel = Ui.Add<ModeSelectCarousel>("Carousel", root.transform);
			carousel.Control = modes;
			var pages = new List<GameObject>();
			foreach (MatchType type in Enum.GetValues(typeof(MatchType)))
			{
				modes.Options.Add(new MatchTypeControl.Option { Label = type.ToHumanName(), Value = type });
				pages.Add(Ui.Node(type.ToString(), carousel.transform));
			}
			root.SetActive(true);
			var values = new List<int>();
			rounds.ValueChanged += values.Add;

			EventSystem.current.SetSelectedGameObject(rounds.gameObject);
			Input.SetKey(KeyCode.RightArrow, true);
			host.Frames(10);
			Input.SetKey(KeyCode.RightArrow, false);
			host.Keys("wait 1", "RightArrow", "RightArrow", "LeftArrow");
			Assert.Equal(new[] { 3, 5, 1, 5 }, values);
			Assert.Equal("5 rounds", rounds.Text.text);

			EventSystem.current.SetSelectedGameObject(modes.gameObject);
			host.Keys("LeftArrow");
			Assert.Equal(4, values.Count);
			Assert.Equal(MatchType.Trials, modes.Value);
			Assert.Equal("Trials", modes.Text.text);
			var shown = pages.Single(p => p.activeSelf).transform;
			Assert.Equal("Trials", shown.name);
			Assert.True(shown.localScale.x > 1f);
			host.Frames(30);
			Assert.Equal(Vector3.one, shown.localScale);
		}

		static PlayerScorePanel ScorePanel(Transform parent)
		{
			var panel = Ui.Add<PlayerScorePanel>("Panel", parent);
			panel.gameObject.AddComponent<CanvasGroup>();
			panel.gameObject.AddComponent<AudioSource>();
			panel.Place = Label(panel);
			panel.Kills = Label(panel);
			panel.Outs = Label(panel);
			panel.Posession = Label(panel);
			panel.Portrait = Ui.Add<Image>("Portrait", panel.transform);
			panel.PlayerColorGraphics = new Graphic[] { panel.Portrait };
			panel.StatsGroup = Ui.Add<CanvasGroup>("Stats", panel.transform);
			panel.Banner = (RectTransform)Ui.Node("Banner", panel.transform).transform;
			panel.BannerUnfoldedSize = new Vector2(300f, 80f);
			panel.Crown = Ui.Node("Crown", panel.transform).transform;
			panel.HitsColor = Color.white;
			panel.OutsColor = Color.black;
			return panel;
		}

		[Fact]
		public void ScoreWidgetsShowTheirStatsAndAnimate()
		{
			var host = TestHost.Start();
			var root = Root();
			var panel = ScorePanel(root.transform);

			var display = Ui.Node("Score", root.transform).AddComponent<Image>();
			display.sprite = new Sprite();
			var scoreDisplay = display.gameObject.AddComponent<PlayerScoreDisplay>();
			scoreDisplay.Text = Label(display);
			scoreDisplay.ZeroScoreSprite = new Sprite();

			var queue = Ui.Add<ObjectEnableQueue>("Queue", root.transform);
			var first = Ui.Node("First", queue.transform);
			var second = Ui.Node("Second", queue.transform);
			queue.Queue.Add(new ObjectEnableQueue.QueueItem { GameObject = first, SecondsToNextItem = 0.5f, DisableDelay = 0.5f });
			queue.Queue.Add(new ObjectEnableQueue.QueueItem { GameObject = second, Disable = false });

			var characters = Game.GlobalResources.GetCharacters(true);
			foreach (var character in characters)
			{
				character.HasCampaign = true;
				character.HUDPortrait = new Sprite();
			}
			characters[1].LockedInCampaign = true;
			var box = Ui.Add<CharacterSelectionBox>("Box", root.transform);
			box.gameObject.AddComponent<AudioSource>();
			box.Portrait = Ui.Add<Image>("Portrait", box.transform);
			box.Name = Label(box);
			box.AcceptButton = Ui.Add<UIDeviceButton>("Accept", box.transform);
			box.ReadyGraphic = Ui.Node("Ready", box.transform);
			box.ArrowLeft = Ui.Add<UIArrow>("Left", box.transform);
			box.ArrowRight = Ui.Add<UIArrow>("Right", box.transform);
			box.SelectionConfig = new CharacterSelectionConfig();
			var thumb = new GameObject("Thumb");
			EngineLoop.MakePrefab(thumb);
			var thumbs = Ui.Add<CharacterThumbController>("Thumbs", root.transform);
			thumbs.Box = box;
			thumbs.ThumbPrefab = thumb.AddComponent<CharacterThumb>();
			thumbs.ThumbPrefab.ThumbImage = Ui.Add<Image>("Image", thumb.transform);
			thumbs.ThumbPrefab.LockedSprite = new Sprite();
			thumbs.Arrow = Ui.Add<Image>("Arrow", thumbs.transform);
			thumbs.ArrowTransform = thumbs.Arrow.transform;

			var entry = Ui.Add<LeaderboardBrowserEntry>("Entry", root.transform);
			entry.Container = Ui.Node("Container", entry.transform);
			entry.Background = Ui.Add<Image>("Background", entry.Container.transform);
			entry.BackgroundSprites = new[] { new Sprite(), new Sprite() };
			entry.HighlightedSprite = new Sprite();

			var camera = Ui.Node("GameCamera", root.transform);
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraFollow>();
			var vignette = camera.AddComponent<CustomVignette>();
			camera.AddComponent<CameraController>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			root.SetActive(true);

			var player = new Player(characters[0], PlayerNumber.One, null, null, true) { Goals = 2, Deaths = 1, HexesCast = 4, HexesHit = 3, PosessionNormalized = 0.25f };
			panel.Setup(player, 1, new MatchConfig { MatchType = MatchType.Merlinball });
			Assert.Equal("<color=" + Color.white.ToHex() + ">2</color>", panel.Kills.text);
			Assert.Equal("<color=" + Color.white.ToHex() + ">0</color>", panel.Outs.text);
			Assert.Equal("25%", panel.Posession.text);
			panel.Setup(player, 1, new MatchConfig { MatchType = MatchType.Hexout });
			Assert.Equal("<color=" + Color.black.ToHex() + ">1</color>", panel.Outs.text);
			Assert.Equal("75%", panel.Posession.text);
			Assert.Equal(player.Color, panel.Portrait.color);
			Assert.Equal(Vector3.zero, panel.Crown.localScale);
			panel.Enter();
			panel.ShowCrown();
			host.Frames(120);
			Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(1f, panel.StatsGroup.alpha);
			Assert.Equal(panel.BannerUnfoldedSize, panel.Banner.sizeDelta);
			Assert.Equal(Vector3.one, panel.Crown.localScale);

			scoreDisplay.ShowXAt0 = true;
			scoreDisplay.Score = new FractionInt(0);
			Assert.Same(scoreDisplay.ZeroScoreSprite, display.sprite);
			Assert.Equal("", scoreDisplay.Text.text);
			scoreDisplay.Score.Value = 2;
			Assert.NotSame(scoreDisplay.ZeroScoreSprite, display.sprite);
			Assert.Equal("2", scoreDisplay.Text.text);

			queue.StartQueue();
			Assert.True(first.activeSelf && !second.activeSelf);
			host.Frames(36);
			Assert.True(first.activeSelf && second.activeSelf);
			host.Frames(36);
			Assert.True(!first.activeSelf && second.activeSelf);

			var made = thumbs.GetComponentsInChildren<CharacterThumb>();
			Assert.Equal(characters, made.Select(t => t.Character));
			Assert.Same(thumbs.ThumbPrefab.LockedSprite, made[1].ThumbImage.sprite);
			Assert.Same(characters[2].HUDPortrait, made[2].ThumbImage.sprite);
			made[1].transform.position = new Vector3(100f, 0f, 0f);
			box.SetState(CharacterSelectionBox.SelectionState.Active);
			host.Keys("RightArrow", "wait 120");
			Assert.Same(characters[1], box.SelectedCharacter);
			Assert.Equal(100f, thumbs.ArrowTransform.position.x, 0);

			entry.Enable(true);
			Assert.Contains(entry.Background.sprite, entry.BackgroundSprites);
			entry.IsHighlighted = true;
			entry.Enable(true);
			Assert.Same(entry.HighlightedSprite, entry.Background.sprite);
			entry.Enable(false);
			Assert.False(entry.Container.activeSelf);

			CameraController.ForcePosition(new Vector3(3f, 4f, 0f));
			Assert.Equal(new Vector3(3f, 4f, -10f), camera.transform.position);
			CameraController.AddToAberrationAndIntensity(0.5f, 0.2f);
			Assert.Equal(0.5f, vignette.chromaticAberration);
			Assert.Equal(-0.2f, vignette.intensity);
		}

		[Fact]
		public void ClockDeltaFollowsTimeScaleAndStopsUnderPause()
		{
			var host = TestHost.Start();
			var clock = GameTime.Instance.GetClock(0);
			clock.TimeScale = 0.5f;
			host.Frames(1);
			Assert.Equal(0.5f / 60f, clock.DeltaTime, 5);
			GameTime.Instance.Pause();
			host.Frames(1);
			Assert.Equal(0f, clock.DeltaTime);
			GameTime.Instance.Unpause();
			host.Frames(1);
			Assert.Equal(0.5f / 60f, clock.DeltaTime, 5);
		}

		[Fact]
		public void SetupWritesPlacesAsOrdinals()
		{
			TestHost.Start();
			var root = Root();
			var panel = ScorePanel(root.transform);
			root.SetActive(true);
			var player = new Player(Game.GlobalResources.GetCharacters()[0], PlayerNumber.One, null, null, true);
			var places = new[] { 1, 2, 3, 4, 5 }.Select(place =>
			{
				panel.Setup(player, place, new MatchConfig());
				return panel.Place.text;
			});
			Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "5" }, places);
		}
	}
}
