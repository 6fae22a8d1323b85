/*
 * Exercises the game's audio, rumble, clock and UI widgets by running a hosted game loop. Each
 * test starts a TestHost, builds or reaches the objects it needs, advances time with host.Frames
 * or simulated key presses through host.Keys, and then asserts on the resulting state. Widgets are
 * built under an inactive root so that all of their fields are wired before activation runs their
 * enable logic. The tests read shared singletons and settings such as AudioManager.Instance,
 * Game.Settings and EventSystem.current. Frame counts assume the host's 1/60 s step, which the
 * clock test confirms.
 */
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
		/// <summary>
		/// The root is parented to the current scene and then deactivated. Components added under
		/// it are therefore not enabled until a test sets the root active, after it has filled
		/// their fields.
		/// </summary>
		static Transform Root()
		{
			var node = Ui.Node("Widgets", Staple.Scene.CurrentScene);
			node.SetActive(false);
			return node.transform;
		}

		/// <summary>
		/// Each added component's node is named after its type.
		/// </summary>
		static T Add<T>(Component parent) where T : Component => Ui.Add<T>(typeof(T).Name, parent.transform);
		static GameObject Node(Component parent) => Ui.Node("Node", parent.transform);
		static Text Label(Component parent) => Ui.Label(parent.transform, "");
		/// <summary>
		/// Finds the pool's sources by their "audio_source" name. Counting them is how these tests
		/// see how many pooled sources are in use.
		/// </summary>
		static AudioSource[] Pooled() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "audio_source").ToArray();

		/// <summary>
		/// A list control needs a label and two arrows. The casts expect Ui.Node to give nodes with
		/// a RectTransform.
		/// </summary>
		static void Wire<T>(ListControl<T> control)
		{
			control.Text = Label(control);
			control.NextArrow = (RectTransform)Node(control).transform;
			control.PrevArrow = (RectTransform)Node(control).transform;
		}

		[Fact]
		public void MusicFollowsTheGameStates()
		{
			var host = TestHost.StartAtMainMenu();
			var audio = AudioManager.Instance;
			var music = audio.Source;
			Assert.True(music.isPlaying && music.clip == audio.MenuTrack);
			// 250 frames is about 4.2 s, which is enough for the menu music to reach full volume.
			host.Frames(250);
			Assert.Equal(1f, music.volume);
			// Seeking to 0.05 s before the end and running 10 frames (about 0.17 s) shows that the
			// menu track wraps around and keeps playing.
			music.time = music.clip.length - 0.05f;
			host.Frames(10);
			Assert.True(music.isPlaying && music.time < 1f);

			// This extra source has FadeOnSceneTransition set, so it stands in for scene ambience.
			// The test checks that the source fades out with the scene change and is then
			// destroyed.
			var ambience = Add<AudioSource>(Staple.Scene.CurrentScene);
			ambience.clip = music.clip;
			ambience.gameObject.AddComponent<AudioSourceFade>().FadeOnSceneTransition = true;
			var characters = Game.GlobalResources.GetCharacters();
			var players = new List<Player> { new Player(characters[0], PlayerNumber.One), new Player(characters[1], PlayerNumber.Two, InputManager.Devices[0]) };
			GameLobby.Instance.SetNextState(GameLobby.CreateMatch("Arena", players, new MatchConfig { MatchType = MatchType.Hexout }));
			host.Frames(60);
			// This check comes 1 s into the transition. Testing `ambience` as a bool uses Unity's
			// destroyed-object check, so it is still true here and false after the next 200
			// frames.
			Assert.True(music.volume < 0.6f && ambience);
			host.Frames(200);
			Assert.False(ambience);
			Assert.False(music.isPlaying);
			// About 2.5 s after the music stops, a track from GameTracks starts.
			host.Frames(150);
			Assert.True(music.isPlaying && audio.GameTracks.Contains(music.clip));
			var first = music.clip;
			// In a match the track does not wrap. Six seconds after it ends nothing is playing,
			// and 1.5 s later a different track has started.
			music.time = first.length - 0.05f;
			host.Frames(360);
			Assert.False(music.isPlaying);
			host.Frames(90);
			Assert.True(music.isPlaying && music.clip != first);

			Game.Settings.MusicVolume = 0.5f;
			audio.UpdateVolume();
			// The stub mixer returns whatever SetFloat stored, so this reads the decibel value
			// that UpdateVolume wrote for a music volume of 0.5.
			audio.MusicMixerGroup.audioMixer.GetFloat("music_volume", out float decibels);
			Assert.Equal(-16f, decibels, 3);
		}

		[Fact]
		public void PoolPlaysOnFreeSourcesAndTakesThemBack()
		{
			var host = TestHost.Start();
			var pool = AudioSourcePool.Instance;
			var clip = new AudioClip("hit", 0.5f);
			var ui = AudioManager.Instance.UIMixerGroup;
			pool.PlayAtPoint(clip, new Vector3(1f, 2f, 3f), 1.2f, 0.5f, false, ui, 0.3f);
			var source = Pooled().Single();
			// The source takes the point's x and y but has z set to 0. The pitch (1.2), mixer
			// group and spatial blend (0.3) come straight from the arguments.
			Assert.Equal((new Vector3(1f, 2f, 0f), 1.2f, ui, 0.3f), (source.transform.position, source.pitch, source.outputAudioMixerGroup, source.spatialBlend));
			// Every play while the earlier clips are still sounding gets its own source, so 31 and
			// then 32 sources exist at once.
			for (int i = 0; i < 30; i++)
				pool.PlayAtPoint(clip, Vector3.zero);
			Assert.Equal(31, Pooled().Length);
			pool.PlayAtPoint(clip, Vector3.zero);
			Assert.Equal(32, Pooled().Length);
			// 40 frames (about 0.67 s) outlasts the 0.5 s clip, and by then none of the sources is
			// found any more.
			host.Frames(40);
			Assert.Empty(Pooled());

			var root = Root();
			var player = Add<AudioSourcePoolPlayer>(root);
			player.Sound = clip;
			player.PlayOnEnable = true;
			// With PlayOnEnable and a 0.5 s delay, nothing plays on activation. One source appears
			// within 35 frames (about 0.58 s).
			player.PlayDelay = 0.5f;
			var ambience = Add<AudioSource>(root);
			ambience.clip = new AudioClip("wind", 10f);
			ambience.volume = 0.8f;
			// This fade has no scene-transition flag. On enable it sets the volume to 0 and starts
			// playback, and about 1.6 s later it is back at the 0.8 that was set beforehand.
			ambience.gameObject.AddComponent<AudioSourceFade>();
			root.gameObject.SetActive(true);
			Assert.Empty(Pooled());
			Assert.True(ambience.volume == 0f && ambience.time > 0f);
			host.Frames(35);
			Assert.Single(Pooled());
			host.Frames(60);
			Assert.Equal(0.8f, ambience.volume);

			// A 30 s clip that is still playing when a new GameLobby state starts is taken back
			// within one frame.
			pool.PlayAtPoint(new AudioClip("long", 30f), Vector3.zero);
			Game.GameStateMachine.Start(new GameLobby("GameLobby"));
			host.Frames(1);
			Assert.Empty(Pooled());
		}

		[Fact]
		public void RumbleRestartsAndHonoursTheSetting()
		{
			var host = TestHost.Start();
			var vibrator = InputVibrator.Instance;
			var keyboard = InputManager.Devices[0];
			// The second call, made at 20 frames (about 0.33 s), restarts the 0.5 s timer. At 40
			// frames the intensity is 0.8, which is past the first timer's end, and at 55 frames
			// it is 0, which is about 0.58 s after the restart.
			vibrator.Vibrate(keyboard, 0.5f, 0.5f);
			Assert.Equal(0.5f, keyboard.VibrationIntensity);
			host.Frames(20);
			vibrator.Vibrate(keyboard, 0.8f, 0.5f);
			host.Frames(20);
			Assert.Equal(0.8f, keyboard.VibrationIntensity);
			host.Frames(15);
			Assert.Equal(0f, keyboard.VibrationIntensity);

			// A null device does not throw. While ControllerVibration is off, Vibrate leaves the
			// intensity at 0, and deactivating the vibrator stops a running rumble.
			vibrator.Vibrate(null, 1f, 1f);
			Game.Settings.ControllerVibration = false;
			vibrator.Vibrate(keyboard, 1f, 1f);
			Assert.Equal(0f, keyboard.VibrationIntensity);
			Game.Settings.ControllerVibration = true;
			vibrator.Vibrate(keyboard, 1f, 1f);
			vibrator.gameObject.SetActive(false);
			Assert.Equal(0f, keyboard.VibrationIntensity);
		}

		[Fact]
		public void SelectedListControlsStepOncePerPushAndWrap()
		{
			var host = TestHost.Start();
			var root = Root();
			var rounds = Add<IntListControl>(root);
			Wire(rounds);
			// This x of 40 is the arrow's rest position. The check at the end of the block shows
			// that stepping leaves the arrow back at 40 after 20 frames.
			rounds.NextArrow.anchoredPosition3D = new Vector3(40f, 0f, 0f);
			foreach (int n in new[] { 1, 3, 5 })
				rounds.Options.Add(new IntListControl.Option { Label = n + " rounds", Value = n });
			var modes = Add<MatchTypeControl>(root);
			Wire(modes);
			var carousel = Add<ModeSelectCarousel>(root);
			carousel.Control = modes;
			// The carousel gets one child node per match type, named with the enum's ToString, so
			// that the shown child can be matched to the control's value.
			foreach (MatchType type in typeof(MatchType).GetEnumValues())
			{
				modes.Options.Add(new MatchTypeControl.Option { Label = type.ToHumanName(), Value = type });
				Ui.Node(type.ToString(), carousel.transform);
			}
			root.gameObject.SetActive(true);
			var values = new List<int>();
			rounds.ValueChanged += values.Add;
			EventSystem.current.SetSelectedGameObject(rounds.gameObject);
			// Holding Right for 10 frames gives one step, from 1 to 3, with no repeat. The keys
			// that follow step to 5, wrap to 1, and then wrap back to 5 on Left.
			Input.SetKey(KeyCode.RightArrow, true);
			host.Frames(10);
			Input.SetKey(KeyCode.RightArrow, false);
			host.Keys("wait 1", "RightArrow", "RightArrow", "LeftArrow");
			Assert.Equal(new[] { 3, 5, 1, 5 }, values);
			Assert.Equal("5 rounds", rounds.Text.text);
			host.Frames(20);
			Assert.Equal(40f, rounds.NextArrow.anchoredPosition3D.x, 3);

			EventSystem.current.SetSelectedGameObject(modes.gameObject);
			host.Keys("LeftArrow");
			// The count is still 4, so the rounds control stopped stepping once it was deselected.
			// Left on the mode control lands on Trials.
			Assert.Equal(4, values.Count);
			Assert.Equal(MatchType.Trials, modes.Value);
			// Only the child for the current mode is found, and it is scaled above 1.
			var shown = carousel.GetComponentsInChildren<Transform>().Single(t => t != carousel.transform);
			Assert.Equal("Trials", shown.name);
			Assert.True(shown.localScale.x > 1f);
		}

		/// <summary>
		/// Wires every field that Setup, Enter and ShowCrown use. Portrait is the only
		/// player-colour graphic, so it carries the tint checked later.
		/// </summary>
		static PlayerScorePanel ScorePanel(Transform parent)
		{
			var panel = Add<PlayerScorePanel>(parent);
			panel.gameObject.AddComponent<CanvasGroup>();
			panel.gameObject.AddComponent<AudioSource>();
			panel.Place = Label(panel);
			panel.Kills = Label(panel);
			panel.Outs = Label(panel);
			panel.Posession = Label(panel);
			panel.Portrait = Add<Image>(panel);
			panel.PlayerColorGraphics = new Graphic[] { panel.Portrait };
			panel.StatsGroup = Add<CanvasGroup>(panel);
			panel.Banner = (RectTransform)Node(panel).transform;
			panel.Crown = Node(panel).transform;
			panel.HitsColor = Color.white;
			return panel;
		}

		[Fact]
		public void ScoreWidgetsShowTheirStatsAndAnimate()
		{
			var host = TestHost.Start();
			var root = Root();
			var panel = ScorePanel(root);
			var image = Add<Image>(root);
			image.sprite = new Sprite();
			var display = image.gameObject.AddComponent<PlayerScoreDisplay>();
			display.Text = Label(image);
			display.ZeroScoreSprite = new Sprite();
			var queue = Add<ObjectEnableQueue>(root);
			var first = Node(queue);
			var second = Node(queue);
			queue.Queue.Add(new ObjectEnableQueue.QueueItem { GameObject = first, SecondsToNextItem = 0.5f, DisableDelay = 0.5f });
			queue.Queue.Add(new ObjectEnableQueue.QueueItem { GameObject = second, Disable = false });
			var characters = Game.GlobalResources.GetCharacters(true);
			foreach (var character in characters)
				character.HasCampaign = true;
			characters[1].LockedInCampaign = true;
			var box = Add<CharacterSelectionBox>(root);
			box.gameObject.AddComponent<AudioSource>();
			box.Portrait = Add<Image>(box);
			box.Name = Label(box);
			box.AcceptButton = Add<UIDeviceButton>(box);
			box.ReadyGraphic = Node(box);
			box.ArrowLeft = box.ArrowRight = Add<UIArrow>(box);
			box.SelectionConfig = new CharacterSelectionConfig();
			var prefab = new GameObject("Thumb");
			EngineLoop.MakePrefab(prefab);
			var thumb = prefab.AddComponent<CharacterThumb>();
			thumb.ThumbImage = Add<Image>(prefab.transform);
			thumb.LockedSprite = new Sprite();
			var thumbs = Add<CharacterThumbController>(root);
			thumbs.Box = box;
			thumbs.ThumbPrefab = thumb;
			thumbs.Arrow = Add<Image>(thumbs);
			thumbs.ArrowTransform = thumbs.Arrow.transform;
			var entry = Add<LeaderboardBrowserEntry>(root);
			entry.Container = Node(entry);
			entry.Background = Add<Image>(entry);
			entry.BackgroundSprites = new[] { new Sprite(), new Sprite() };
			entry.HighlightedSprite = new Sprite();
			var camera = Add<Camera>(root).gameObject;
			camera.AddComponent<CameraFollow>();
			var vignette = camera.AddComponent<CustomVignette>();
			camera.AddComponent<CameraController>();
			root.gameObject.SetActive(true);

			var player = new Player(characters[0], PlayerNumber.One) { Goals = 2, Deaths = 1, HexesCast = 4, HexesHit = 3, PosessionNormalized = 0.25f };
			// In Merlinball, Kills shows Goals (2), Outs shows 0 and possession shows 0.25 as 25%.
			// In Hexout, Outs shows Deaths (1) in black and possession shows 75%, which is 1 −
			// 0.25.
			panel.Setup(player, 1, new MatchConfig { MatchType = MatchType.Merlinball });
			Assert.Equal(("<color=#FFFFFF>2</color>", "<color=#FFFFFF>0</color>", "25%"), (panel.Kills.text, panel.Outs.text, panel.Posession.text));
			panel.Setup(player, 1, new MatchConfig { MatchType = MatchType.Hexout });
			Assert.Equal(("<color=#000000>1</color>", "75%"), (panel.Outs.text, panel.Posession.text));
			Assert.Equal(player.Color, panel.Portrait.color);
			panel.Enter();
			panel.ShowCrown();
			// Over 120 frames (2 s), Enter fades the panel's CanvasGroup to alpha 1 and ShowCrown
			// brings the crown to unit scale.
			host.Frames(120);
			Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(Vector3.one, panel.Crown.localScale);

			// A zero score with ShowXAt0 set swaps in ZeroScoreSprite with blank text. Changing
			// Score.Value afterwards updates the display, so it follows changes to the FractionInt
			// it was given.
			display.ShowXAt0 = true;
			display.Score = new FractionInt(0);
			Assert.Equal((display.ZeroScoreSprite, ""), (image.sprite, display.Text.text));
			display.Score.Value = 2;
			Assert.Equal((false, "2"), (image.sprite == display.ZeroScoreSprite, display.Text.text));

			queue.StartQueue();
			Assert.Equal((true, false), (first.activeSelf, second.activeSelf));
			// The first item is disabled and the second shown within 72 frames (1.2 s); the first
			// item has SecondsToNextItem 0.5 and DisableDelay 0.5. The second item has Disable =
			// false, so it stays on.
			host.Frames(72);
			Assert.Equal((false, true), (first.activeSelf, second.activeSelf));

			// One thumb is made per character, in order, and the character that is
			// LockedInCampaign shows LockedSprite.
			var made = thumbs.GetComponentsInChildren<CharacterThumb>();
			Assert.Equal(characters, made.Select(t => t.Character));
			Assert.Same(thumb.LockedSprite, made[1].ThumbImage.sprite);
			// Thumb 1 is moved to x = 100. One Right press on the active box, followed by 120
			// frames, brings the arrow to that x.
			made[1].transform.position = new Vector3(100f, 0f, 0f);
			box.SetState(CharacterSelectionBox.SelectionState.Active);
			host.Keys("RightArrow", "wait 120");
			Assert.Equal(100f, thumbs.ArrowTransform.position.x, 0);

			// A plain entry takes one of the BackgroundSprites, and a highlighted entry takes
			// HighlightedSprite.
			entry.Enable(true);
			Assert.Contains(entry.Background.sprite, entry.BackgroundSprites);
			entry.IsHighlighted = true;
			entry.Enable(true);
			Assert.Same(entry.HighlightedSprite, entry.Background.sprite);

			CameraController.ForcePosition(new Vector3(3f, 4f, 5f));
			// As with the pool, z is dropped to 0.
			Assert.Equal(new Vector3(3f, 4f, 0f), camera.transform.position);
			CameraController.AddToAberrationAndIntensity(0.5f, 0.2f);
			// On a freshly built camera, the aberration reads +0.5 while the intensity reads −0.2.
			Assert.Equal((0.5f, -0.2f), (vignette.chromaticAberration, vignette.intensity));
		}

		[Fact]
		public void ClockDeltaUnderTimeScaleAndPause()
		{
			var host = TestHost.Start();
			var clock = GameTime.Instance.GetClock(0);
			clock.TimeScale = 0.5f;
			host.Frames(1);
			// A time scale of 0.5 on a 1/60 s frame gives 0.5/60 per frame, and a pause gives 0.
			Assert.Equal(0.5f / 60f, clock.DeltaTime, 5);
			GameTime.Instance.Pause();
			host.Frames(1);
			Assert.Equal(0f, clock.DeltaTime);
		}

		[Fact]
		public void SetupWritesPlacesAsOrdinals()
		{
			TestHost.Start();
			var root = Root();
			var panel = ScorePanel(root);
			root.gameObject.SetActive(true);
			var player = new Player(Game.GlobalResources.GetCharacters()[0], PlayerNumber.One);
			foreach (var place in new[] { "1st", "2nd", "3rd", "4th", "5" })
			{
				// `place[0] - '0'` turns the leading digit into the place number: "1st" gives 1
				// and "5" gives 5. Places 1 to 4 get ordinal suffixes, and place 5 is written as a
				// bare number.
				panel.Setup(player, place[0] - '0', new MatchConfig());
				Assert.Equal(place, panel.Place.text);
			}
		}
	}
}
