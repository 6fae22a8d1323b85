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
	public class MatchConfig
	{
		public MatchType MatchType { get; set; }
		public int ScoreLimit { get; set; }
		public float BallSpeed { get; set; }
		public bool IsCampaign { get; set; }
		public int BotDifficulty { get; set; }
		public Loadout Loadout { get; set; }
	}

}
