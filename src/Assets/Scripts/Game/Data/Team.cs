/*
 * A team's score and look, plus its player list, which is exposed as a read-only enumerable. Reset
 * replaces the score with a new zero FractionInt and leaves the players alone; ClearPlayers and
 * AddPlayer manage them.
 */
using System;
using System.Collections.Generic;
using Staple;
using UnityEngine;

namespace WandWars
{
	[Serializable]
	public class Team : IScoreProvider
	{
		private List<Player> players = new List<Player>();

		public string Name { get; set; }
		public FractionInt Score { get; private set; } = new FractionInt(0);
		public Color Color { get; set; }
		public Color OutlineColor;
		public Sprite HUDPortrait { get; set; }
		public Sprite BigPortrait { get; set; }
		public int TeamTag { get; set; }

		public IEnumerable<Player> PlayerList
		{
			get { return players; }
		}

		public void Reset()
		{
			Score = new FractionInt(0);
		}

		public void ClearPlayers()
		{
			players.Clear();
		}

		public void AddPlayer(Player player)
		{
			players.Add(player);
		}
	}
}
