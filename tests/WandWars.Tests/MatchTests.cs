using System.Collections.Generic;
using System.Linq;
using Staple;
using UnityEngine;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class MatchTests
	{
		/// <summary>Exposes the match rules the round loop calls.</summary>
		class Rules : Deathmatch
		{
			public Rules(MatchType type, List<Player> players) : base("Arena", players, new MatchConfig { MatchType = type }) { }
			public bool Check(IScoreProvider roundWinner) { return CheckIfMatchWinner(roundWinner); }
			public void Statistics() { ProcessStatistics(); }
		}

		static Player NewPlayer(PlayerNumber number, bool bot = false, Team team = null)
		{
			return new Player(Game.GlobalResources.GetCharacters()[(int) number], number, null, team, bot);
		}

		[Fact]
		public void MatchWinnerIsARoundWinnerAtTheScoreLimit()
		{
			TestHost.Start();
			var one = NewPlayer(PlayerNumber.One);
			var match = new Rules(MatchType.Deathmatch, new List<Player> { one });
			one.Score = new FractionInt(2) { Max = 3 };

			Assert.False(match.Check(null));
			Assert.False(match.Check(one));
			Assert.Null(match.Winner);

			one.Score.Value = 3;
			Assert.True(match.Check(one));
			Assert.Same(one, match.Winner);
		}

		[Fact]
		public void StatisticsGivePointsForHexesKillsGoalsPossessionScoreAndWinning()
		{
			TestHost.Start();
			var one = NewPlayer(PlayerNumber.One);
			var two = NewPlayer(PlayerNumber.Two, true);
			var versus = new Rules(MatchType.Deathmatch, new List<Player> { one, two });
			one.HexesHit = 2;
			one.Kills.Add(new KillInfo { MultiKillCount = 1 });
			one.Kills.Add(new KillInfo { MultiKillCount = 2 });
			one.Goals = 1;
			one.PosessionTime = 3;
			two.PosessionTime = 1;
			one.Score.Value = 3;
			versus.Winner = one;
			versus.Statistics();
			// hexes 100, multi-kills 450, goal 200, possession 300 of 400, win 500 + no-damage 500, score 600
			Assert.Equal(2650, one.Points);
			Assert.Equal(100, two.Points);

			one = NewPlayer(PlayerNumber.One);
			two = NewPlayer(PlayerNumber.Two);
			var hexout = new Rules(MatchType.Hexout, new List<Player> { one, two });
			one.HexesCast = 4;
			one.HexesHit = 3;
			one.Kills.Add(new KillInfo { MultiKillCount = 1 });
			one.Score.Value = 5;
			two.Score.Value = 2;
			hexout.Winner = one;
			hexout.Statistics();
			// accuracy 750, kill 150, win 500; no possession, no score points, the loser scored
			Assert.Equal(1400, one.Points);
			Assert.Equal(0, two.Points);
		}
	}
}
