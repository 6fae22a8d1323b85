/*
 * Settings panel that builds one SimpleCarousel per option under SettingsContainer. Each carousel
 * gets its items, a getter and setter bound to Game.Settings, and in some cases a side effect on
 * change. Volume applies at once, full screen saves and reloads the lobby, scaling mode updates
 * the renderer, and screen shake plays a preview. Exit saves the settings and reloads the lobby if
 * DisableXP differs from its value at Enter.
 */
namespace WandWars
{
	using System.Collections.Generic;
	using InControl;
	using UnityEngine;
	using UnityEngine.Events;

	public class SettingsPanel: Panel
	{
		public SimpleCarousel ControlPrefab;
		public RectTransform SettingsContainer;

		private bool initialXPModeValue;
		private List<SimpleCarousel> Controls = new List<SimpleCarousel>();

		protected override void Awake()
		{
			base.Awake();
			// Built once per instance in Awake, not on every Enter.
			CreateControls();
		}

		public override void Enter()
		{
			base.Enter();
			// Snapshot compared in Exit to decide whether the lobby must reload.
			initialXPModeValue = Game.Settings.DisableXP;
		}

		
		private void CreateControls()
		{
			Controls = new List<SimpleCarousel>();
			// Game Volume
			SimpleCarousel control = CreateControl("Game Volume");
			// Eleven items labelled 0 to 100 in steps of 10, with stored values 0.0 to 1.0.
			control.Items = GenerateNumberItems(0, 100, 10);
			control.ValueBindingGetter = () => Game.Settings.GameVolume;
			control.ValueBindingSetter = (object val) => {
				Game.Settings.GameVolume = (float)val;
				// Applies the new volume straight away instead of waiting for a save.
				SingletonBehaviour<AudioManager>.Instance.UpdateVolume();
			};

			// Music volume
			control = CreateControl("Music Volume");
			control.Items = GenerateNumberItems(0, 100, 10);
			control.ValueBindingGetter = () => Game.Settings.MusicVolume;
			control.ValueBindingSetter = (object val) => {
				Game.Settings.MusicVolume = (float)val;
				SingletonBehaviour<AudioManager>.Instance.UpdateVolume();
			};


			// Fullscreen
			control = CreateControl("Full Screen");
			control.Items = new List<SimpleCarousel.ListItem>() {
				new SimpleCarousel.ListItem { Label = "On", Value = true },
				new SimpleCarousel.ListItem { Label = "Off", Value = false }
			};
			control.ValueBindingGetter = () => Game.Settings.FullScreen;
			control.ValueBindingSetter = (object val) => {
				Game.Settings.FullScreen = (bool)val;
			};
			control.OnValueChanged.AddListener(() =>
			{
				// need to change game size, and back to lobby since screen dimensions won't have updated yet;
				SingletonBehaviour<GameRenderer>.Instance.UpdateScreenSize();
				// Waits two seconds, then saves and restarts the lobby state so layout is rebuilt
				// at the new screen size.
				this.ExecuteAfter(2f, () => {
					Game.Settings.Save();
					Game.GameStateMachine.Start(new GameLobby(SingletonBehaviour<Game>.Instance.GameLobbySceneName));
				});

			});

			// Video scaling
			control = CreateControl("Video Scaling Mode");
			control.Items = new List<SimpleCarousel.ListItem>() {
				new SimpleCarousel.ListItem { Label = "Aspect Stretch", Value = VideoScalingMode.AspectStretch },
				new SimpleCarousel.ListItem { Label = "Stretch", Value = VideoScalingMode.Stretch },
				new SimpleCarousel.ListItem { Label = "Pixel Perfect", Value = VideoScalingMode.PixelPrecise },
			};
			control.ValueBindingGetter = () => Game.Settings.ScalingMode;
			control.ValueBindingSetter = (object val) => {
				Game.Settings.ScalingMode = (VideoScalingMode)((int)val);
			};
			control.OnValueChanged.AddListener(() => {
				SingletonBehaviour<GameRenderer>.Instance.UpdateGameScreenScaling();
			});

			// Screen shake
			control = CreateControl("Screen Shake");
			control.Items = GenerateNumberItems(0, 100, 10);
			control.ValueBindingGetter = () => Game.Settings.ScreenShakeAmount;
			control.ValueBindingSetter = (object val) => {
				Game.Settings.ScreenShakeAmount = (float)val;
			};
			control.OnValueChanged.AddListener(() => {
				// Stops any current shake and plays a short one so the new amount can be felt.
				CameraController.Camera.StopShake(true);
				CameraController.Camera.Shake(0.5f, 0.3f, null, true, 25);
			});

			// Vibration
			control = CreateControl("Controller Vibration");
			control.Items = new List<SimpleCarousel.ListItem>() {
				new SimpleCarousel.ListItem { Label = "On", Value = true },
				new SimpleCarousel.ListItem { Label = "Off", Value = false }
			};
			control.ValueBindingGetter = () => Game.Settings.ControllerVibration;
			control.ValueBindingSetter = (object val) => {
				// No change listener here, so the setting is only stored and saved on Exit.
				Game.Settings.ControllerVibration = (bool)val;
			};
		}

		private SimpleCarousel CreateControl(string controlLabel)
		{
			SimpleCarousel control = SettingsContainer.InstantiateAndParent(ControlPrefab);
			control.Label.text = controlLabel;
			Controls.Add(control);
			return control;
		}

		private List<SimpleCarousel.ListItem> GenerateNumberItems(int min, int max, int increment)
		{
			var items = new List<SimpleCarousel.ListItem>();
			for (int i = min; i <= max; i += increment)
			{
				// The label is the integer and the value is its fraction of max, e.g. 30 becomes
				// "30" with value 0.3.
				items.Add(new SimpleCarousel.ListItem { Label = i.ToString(), Value = (float)i / (float)max});
			}
			return items;
		}

		public override void Exit()
		{
			base.Exit();
			Game.Settings.Save();
			if (Game.Settings.DisableXP != initialXPModeValue)
			{
				// Changing DisableXP needs a fresh lobby, so the state machine restarts it.
				Game.GameStateMachine.Start(new GameLobby(SingletonBehaviour<Game>.Instance.GameLobbySceneName));
			}
		}
	}
}
