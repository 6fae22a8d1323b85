using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using InControl;
using Staple;
using WandWars;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace WandWars
{
	public class Game : MonoBehaviour
	{
		public static GameSettings Settings { get; set; }
		public static UISettings UISettings { get; set; }
		public static GlobalResources GlobalResources { get; set; }
		public static GameProgress Progress { get; set; }
		public static ILeaderboard Leaderboard { get; set; }
		public static bool LeaderboardAvailable { get; set; }
		public static GameState State { get; set; }
		public static GameStateMachine GameStateMachine { get; set; }
		public static List<IGameComponent> IGameComponents { get; set; }
		public static ISaveLoader SaveLoader { get; set; }
		public string GameLobbySceneName;
	}

}
