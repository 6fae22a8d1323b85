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
	public class Team : IScoreProvider
	{
		public string Name { get; set; }
		public FractionInt Score { get; set; }
		public Color Color { get; set; }
		public Color OutlineColor;
		public Sprite HUDPortrait { get; set; }
		public Sprite BigPortrait { get; set; }
		public IEnumerable<Player> PlayerList { get; set; }
		public int TeamTag { get; set; }
		public void Reset() { throw new NotImplementedException(); }
		public void ClearPlayers() { throw new NotImplementedException(); }
		public void AddPlayer(Player player) { throw new NotImplementedException(); }
	}

}
