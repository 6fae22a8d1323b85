/*
 * Holds the game's shared services as static properties and fills them in a fixed order. Awake
 * creates the state machine and hooks match setup. Start then runs Boot, which loads the save
 * files, creates the leaderboard, starts every registered IGameComponent and enters the lobby
 * state. The object survives scene loads, and each MatchBase that starts is given this object's
 * announcer, canvas, pause dialog, score screen and skip prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Staple;

namespace WandWars
{
	/// <summary>
	/// Root of the game: loads the save files, starts the global components and runs the game states.
	/// Its object lives through every scene and carries the persistent HUD handed to each match.
	/// </summary>
	public class Game : SingletonBehaviour<Game>
	{
		public static GameSettings Settings { get; private set; }
		public static UISettings UISettings { get; private set; }
		public static GlobalResources GlobalResources { get; private set; }
		public static GameProgress Progress { get; private set; }
		public static GameScoreSave ScoreSave { get; private set; }
		public static ILeaderboard Leaderboard { get; set; }
		/// <summary>
		/// False until Boot has created the leaderboard and it reports ready.
		/// </summary>
		public static bool LeaderboardAvailable { get { return Leaderboard != null && Leaderboard.IsReady; } }
		public static GameState State { get { return GameStateMachine.CurrentState; } }
		public static GameStateMachine GameStateMachine { get; private set; }
		public static List<IGameComponent> IGameComponents { get; private set; }
		public static ISaveLoader SaveLoader { get; private set; }

		public string GameLobbySceneName = "GameLobby";
		public GlobalResources Resources;

		[Header("HUD")]
		public AnnouncerController Announcer;
		public Canvas HUDCanvas;
		public Dialog PauseDialog;
		public ScoreScreen ScoreScreen;
		public SkipInstructions SkipInstructions;

		static Game()
		{
			// Exists before any instance wakes, so components added earlier are kept and handed to
			// the state machine in Awake.
			IGameComponents = new List<IGameComponent>();
		}

		protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(gameObject);
			GlobalResources = Resources;
			GameStateMachine = new GameStateMachine(this, IGameComponents);
			GameStateMachine.StateStarting += state =>
			{
				var match = state as MatchBase;
				if (match != null)
					match.SetHelpers(Announcer, HUDCanvas, PauseDialog, ScoreScreen, SkipInstructions);
			};
		}

		IEnumerator Boot()
		{
			var loader = new JsonSaveLoader();
			SaveLoader = loader;
			yield return loader.Load();

			// Read only after Load finishes; each Get reads that type's own file.
			Settings = loader.Get<GameSettings>();
			UISettings = loader.Get<UISettings>();
			Progress = loader.Get<GameProgress>();
			ScoreSave = loader.Get<GameScoreSave>();
			Leaderboard = new Networking.LeaderboardService();
			Leaderboard.Init();

			// Components start after every save file is assigned and before the first state
			// begins.
			foreach (var component in IGameComponents)
				component.OnStart();

			GameStateMachine.Start(new GameLobby(GameLobbySceneName));
		}

		void Start()
		{
			StartCoroutine(Boot());
		}
	}
}
