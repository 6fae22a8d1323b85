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
	public static class DemoDirector
	{
		public static void StartDemo() { throw new NotImplementedException(); }
		public static GameState CreateTrialsState()
		{
			var player = new Player(CampaignDirector.Character, PlayerNumber.One, InputManager.ActiveDevice);
			return ArcadeDirector.LoadChallenge(new List<Player> { player }, true);
		}
	}

}
