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
	public class TeamDeathmatch : MatchBase
	{
		public TeamDeathmatch(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config) { }
	}

}
