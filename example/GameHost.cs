using System;
using System.Linq;
using InControl;
using Staple;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>
	/// The host's part of the game: what Unity and the game's scenes and assets would provide.
	/// Builds the Game object with its assets, registers the scene builder, attaches the keyboard and steps frames.
	/// </summary>
	public class GameHost
	{
		public Game Game { get; private set; }

		public bool Quit { get { return EngineLoop.QuitRequested; } }

		public GameHost(string dataPath)
		{
			EngineLoop.Reset();
			Game.IGameComponents.Clear();
			Application.persistentDataPath = dataPath;
			EngineLoop.SceneBuilder = Scenes.Build;
			InputManager.AttachDevice(new KeyboardDevice());

			var root = new GameObject("Game");
			root.SetActive(false);
			Game = root.AddComponent<Game>();
			root.AddComponent<GameTime>();
			root.AddComponent<AchievementManager>();
			Game.Resources = Assets.BuildResources();
			Hud.Build(Game);
			Audio.Build(root);
			root.AddComponent<EntityTracker>();
			root.SetActive(true);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !Quit; i++)
				EngineLoop.Frame();
		}

		public void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			Frames(1);
			Input.SetKey(key, false);
			Frames(1);
		}

		/// <summary>"wait N" runs N frames; "debug" starts the debug scene; any other line is a key name, pressed and released.</summary>
		public void Feed(string line)
		{
			if (line.Length == 0)
				return;
			if (line.StartsWith("wait"))
				Frames(int.Parse(line.Substring(4).Trim()));
			else if (line == "debug")
				Game.GameStateMachine.Start(new DebugScene("DebugScene"));
			else
				Press((KeyCode)Enum.Parse(typeof(KeyCode), line, true));
		}

		public static string StateName
		{
			get { return Game.GameStateMachine == null || Game.State == null ? "none" : Game.State.GetType().Name; }
		}

		public static string PanelName
		{
			get { return GameLobby.CurrentPanel == null ? "none" : GameLobby.CurrentPanel.name; }
		}

		public static string[] VisibleTexts
		{
			get
			{
				return UnityEngine.Object.FindObjectsOfType<Text>()
					.Where(t => !string.IsNullOrEmpty(t.text))
					.Select(t => t.text).ToArray();
			}
		}

		public string Describe()
		{
			return "state: " + StateName + " | panel: " + PanelName + " | texts: " + string.Join(" / ", VisibleTexts);
		}
	}
}
