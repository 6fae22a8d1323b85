/*
 * Runs matches frame by frame from the main menu and checks scoring, round flow, end screens,
 * pause and statistics. StartMatch fills the static lobby players and config and hands the new
 * match to the lobby state. Until steps frames up to a cap, Fight waits for a round's fight to
 * begin, and Out kills a player with a ball owned by another player so the death is credited. The
 * nested Rules class calls the protected scoring methods directly on a match that never runs.
 */
using System;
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
			/// <summary>
			/// Builds the match directly, without the lobby or any frames, so its rules can be
			/// called in isolation; the config sets only the match type.
			/// </summary>
			public Rules(MatchType type, List<Player> players) : base("Arena", players, new MatchConfig { MatchType = type }) { }
			public bool Check(IScoreProvider roundWinner) { return CheckIfMatchWinner(roundWinner); }
			public void Statistics() { ProcessStatistics(); }
		}

		static Player NewPlayer(PlayerNumber number, bool bot = false, Team team = null)
		{
			// Player i gets number (PlayerNumber)i and the character at index i, so StartMatch's
			// first two players are The Apprentice and The Demon.
			return new Player(Game.GlobalResources.GetCharacters()[(int) number], number, null, team, bot);
		}

		/// <summary>Starts a match from the main menu as the lobby does: players one..n (bots as flagged), teams alternating.</summary>
		static MatchBase StartMatch(MatchType type, int scoreLimit, params bool[] bots)
		{
			GameLobby.MatchConfig.MatchType = type;
			GameLobby.MatchConfig.ScoreLimit = scoreLimit;
			var teams = Game.GlobalResources.Teams;
			// Teams alternate by index: with three players, indices 0 and 2 share the first team
			// and index 1 is on the second.
			GameLobby.Players = bots.Select((bot, i) => NewPlayer((PlayerNumber) i, bot, teams[i % 2])).ToList();
			// The cast on the next line requires the current state to be the lobby, which is why
			// every caller starts at the main menu.
			var match = GameLobby.CreateMatch("Arena", GameLobby.Players, GameLobby.MatchConfig);
			((GameLobby) Game.State).SetNextState(match);
			return match;
		}

		static void Until(GameHost host, Func<bool> condition)
		{
			// Steps at most 3000 frames; the final assert re-checks the condition and, on failure,
			// reports host.Describe() as its message.
			for (int i = 0; i < 3000 && !condition(); i++)
				host.Frames(1);
			Assert.True(condition(), host.Describe());
		}

		/// <summary>Waits until the round's fight starts; everyone is then immune to the game's own hits, so the test's deaths decide.</summary>
		static void Fight(GameHost host, MatchBase match, int round)
		{
			Until(host, () => match.RoundNumber == round && PlayerInput.Enabled);
			host.Frames(5);
			foreach (var entity in match.Players.SelectMany(p => p.Entities))
				entity.ActivateImmunity(1000);
		}

		/// <summary>
		/// A fresh ball owned by the killer's spell owner is passed as the death source, so the
		/// death counts as the killer's.
		/// </summary>
		static void Out(Player victim, Player killer)
		{
			var ball = UnityEngine.Object.Instantiate(Game.GlobalResources.BallPrefab);
			ball.Owner = killer.PrimaryEntity.SpellOwner;
			victim.PrimaryEntity.Die(ball.gameObject, true);
		}

		[Fact]
		public void VersusPlaysRoundsToTheLimitThenTheScoreScreenStartsItOnANewArena()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Deathmatch, 2, false, true);
			Until(host, () => TestHost.Shows("The Apprentice VS The Demon"));
			Player one = match.Players[0], bot = match.Players[1];

			Until(host, () => TestHost.Shows("ROUND 1"));
			Until(host, () => TestHost.Shows("FIGHT!"));
			Fight(host, match, 1);
			Assert.True(one.HasEntities && bot.HasEntities);
			Assert.Single(Ball.Balls);
			// A death with no source still ends the round for the survivor, giving the human 1 of
			// 2.
			bot.PrimaryEntity.Die(null, true);
			Until(host, () => TestHost.Shows("The Apprentice") && TestHost.Shows("1"));
			Assert.Equal(1, one.Score.Value);

			Fight(host, match, 2);
			bot.PrimaryEntity.Die(null, true);
			Until(host, () => TestHost.Shows("> New Arena"));
			Assert.Same(one, match.Winner);
			Assert.True(TestHost.Shows("1st") && TestHost.Shows("2nd") && TestHost.Shows("Rematch") && TestHost.Shows("Menu"));
			Assert.True(one.Points > bot.Points);

			host.Keys("C", "wait 20", "X");
			Assert.True(TestHost.Shows("> New Arena"));
			host.Keys("C", "wait 20");
			Assert.True(TestHost.Shows("Arcane Arena") && !TestHost.Shows("Rematch"));
			// One step right from Arcane Arena picks Forest, and the same players carry into the
			// new match in the same order.
			host.Keys("RightArrow", "C");
			Until(host, () => Game.State != match);
			var next = (Deathmatch) Game.State;
			Assert.Equal("Forest", next.LevelName);
			Assert.Equal(new[] { one, bot }, next.Players);
		}

		[Fact]
		public void HexoutScoresOutsRespawnsTheOutPlayerAndEndsAtTheLimit()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Hexout, 2, false, true);
			Player one = match.Players[0], bot = match.Players[1];
			Fight(host, match, 1);

			Out(bot, one);
			// In Hexout an out scores at once, before any frame runs.
			Assert.Equal(1, one.Score.Value);
			Assert.True(TestHost.Shows("The Apprentice") && TestHost.Shows("1"));
			Assert.False(bot.HasEntities);
			host.Frames(65);
			Assert.True(bot.HasEntities);

			one.PrimaryEntity.Die(null, true);
			// A death with no killer costs the dying player a point: 1 drops to 0, so two more
			// outs are needed to reach the limit of 2.
			Assert.Equal(0, one.Score.Value);
			host.Frames(65);
			Out(bot, one);
			host.Frames(65);
			Out(bot, one);
			Until(host, () => TestHost.Shows("> New Arena"));
			Assert.Same(one, match.Winner);
			Assert.Equal(2, one.Score.Value);
		}

		[Fact]
		public void TeamVersusScoresPerTeamInTeamColoursAndMenuLeavesForTheLobby()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.TeamDeathmatch, 1, false, true, true);
			Player one = match.Players[0], blue = match.Players[1], red = match.Players[2];
			Fight(host, match, 1);
			// The teammate is tinted in the team's colour and shares one's spell owner tag, while
			// the opponent's tag differs.
			Assert.Equal(one.Team.Color, red.PrimaryEntity.DefaultColor);
			Assert.Equal(red.PrimaryEntity.SpellOwner.Tag, one.PrimaryEntity.SpellOwner.Tag);
			Assert.NotEqual(blue.PrimaryEntity.SpellOwner.Tag, one.PrimaryEntity.SpellOwner.Tag);

			red.PrimaryEntity.Die(null, true);
			host.Frames(60);
			// Losing a teammate still leaves one player per team standing, so the round goes on.
			Assert.False(match.Quit || match.Winner != null);
			blue.PrimaryEntity.Die(null, true);
			Until(host, () => TestHost.Shows("> New Arena"));
			Assert.Same(one.Team, match.Winner);
			Assert.Equal(1, one.Team.Score.Value);

			// UpArrow from New Arena wraps to the last entry, Menu; the DownArrow at the end of
			// the team Hexout test reaches Rematch.
			host.Keys("UpArrow", "C");
			Until(host, () => Game.State is GameLobby);
		}

		[Fact]
		public void PauseMenuStopsTheGameAndResumesRematchesOrQuits()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Deathmatch, 3, false, true);
			Fight(host, match, 1);
			host.Keys("Escape");
			Assert.True(TestHost.Shows("> RESUME") && TestHost.Shows("REMATCH") && TestHost.Shows("QUIT"));
			Assert.True(match.PauseDialogActive && AudioListener.pause);
			Assert.Equal(0f, Time.timeScale);

			host.Keys("Escape");
			Assert.False(match.PauseDialogActive || AudioListener.pause);
			Assert.Equal(1f, Time.timeScale);

			// From RESUME, two steps down reach QUIT and one step up REMATCH, which starts a new
			// Deathmatch; later, UpArrow from RESUME wraps round to QUIT.
			host.Keys("Escape", "DownArrow", "DownArrow", "UpArrow", "C");
			Until(host, () => Game.State != match);
			Assert.IsType<Deathmatch>(Game.State);

			match = (MatchBase) Game.State;
			Fight(host, match, 1);
			host.Keys("Escape", "UpArrow");
			Assert.True(TestHost.Shows("> QUIT"));
			host.Keys("C");
			// Quitting from the pause menu leaves the time scale back at 1 once the lobby is
			// reached.
			match.Players[1].PrimaryEntity.Die(null, true);
			Until(host, () => Game.State is GameLobby);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void SkipPromptShowsWhenOnlyBotsAreLeftAndFastForwardsTheRound()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Deathmatch, 2, false, true, true);
			Fight(host, match, 1);
			// Bot one is put one round win from the limit of 2, so the skipped round ends the
			// match.
			match.Players[1].Score.Value = 1;
			match.Players[0].PrimaryEntity.Die(null, true);
			// With only bots alive, SKIP appears after 30 frames but within 70.
			host.Frames(30);
			Assert.False(TestHost.Shows("SKIP"));
			host.Frames(40);
			Assert.True(TestHost.Shows("SKIP"));

			host.Keys("C");
			Assert.False(TestHost.Shows("SKIP"));
			Until(host, () => TestHost.Shows("> New Arena"));
			Assert.Same(match.Players[1], match.Winner);
		}

		[Fact]
		public void TeamHexoutScoresOutsPerTeamAndRematchesTheSameMode()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.TeamHexout, 2, false, true, true);
			Player one = match.Players[0], blue = match.Players[1], red = match.Players[2];
			Fight(host, match, 1);
			Out(blue, one);
			red.PrimaryEntity.Die(null, true);
			// One's out of blue gives the team +1 and red's death with no killer gives it -1,
			// leaving 0.
			Assert.Equal(0, one.Team.Score.Value);
			host.Frames(65);
			Out(blue, one);
			host.Frames(65);
			Out(blue, one);
			Until(host, () => TestHost.Shows("> New Arena"));
			Assert.Same(one.Team, match.Winner);
			host.Keys("DownArrow", "C");
			Until(host, () => Game.State != match);
			Assert.IsType<TeamHexout>(Game.State);
		}

		[Fact]
		public void KillsCountMultiKillsWithinASecondSuicidesAndDiedOnlyWithTheLastEntity()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Deathmatch, 3, false, true, true, true);
			var p = match.Players;
			Fight(host, match, 1);
			Out(p[1], p[0]);
			host.Frames(30);
			Out(p[2], p[0]);
			host.Frames(70);
			Out(p[3], p[0]);
			// Kills 30 frames apart form one multi-kill, so the second counts 2; after a further
			// 70 frames the count restarts at 1.
			Assert.Equal(new[] { 1, 2, 1 }, p[0].Kills.Select(k => k.MultiKillCount));
			Assert.Equal(new[] { 1, 0 }, new[] { p[1].Deaths, p[1].Suicides });

			int died = 0;
			p[0].Died += (player, source, killer) => died++;
			Level.PlayerSpawn.SpawnCharacter(p[0], null, false, true, false);
			p[0].Entities[1].Die(null, true);
			// Losing a spare entity counts a death and, with no source, a suicide, but Died is
			// only raised for the last entity.
			Assert.Equal(new[] { 1, 1, 0 }, new[] { p[0].Deaths, p[0].Suicides, died });
			p[0].PrimaryEntity.Die(null, true);
			Assert.Equal(1, died);
		}

		[Fact]
		public void HumanRoundWinsCompleteTheirAchievements()
		{
			var host = TestHost.StartAtMainMenu();
			var match = StartMatch(MatchType.Deathmatch, 3, false, true);
			Player one = match.Players[0], bot = match.Players[1];
			var ids = new[] { AchievementID.DOPPELGANGERS, AchievementID.PRIME_DIRECTIVE, AchievementID.BEAM_ME_UP_SCOTTY };
			Fight(host, match, 1);
			// The human loses round 1, so no achievement is complete as round 2 starts.
			one.PrimaryEntity.Die(null, true);
			Fight(host, match, 2);
			Assert.DoesNotContain(ids, Game.Progress.IsAchievementComplete);

			// A second entity for the human and a danger value on the tile under it set up the
			// round win that completes all three.
			Level.PlayerSpawn.SpawnCharacter(one, null, false, true, false);
			Pathfinding.Instance.NodeGraph.GetNode(one.PrimaryEntity.ColliderCenter).TileDangerValue = 1f;
			bot.PrimaryEntity.Die(null, true);
			Until(host, () => ids.All(Game.Progress.IsAchievementComplete));
		}

		[Fact]
		public void MatchWinnerIsARoundWinnerAtTheScoreLimit()
		{
			TestHost.Start();
			var one = NewPlayer(PlayerNumber.One);
			var match = new Rules(MatchType.Deathmatch, new List<Player> { one });
			one.Score = new FractionInt(2) { Max = 3 };

			// Neither a null winner nor a player at 2 of 3 ends the match; only reaching Max does.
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
			// Possession worth 400 is split by time, 3 to 1, so the bot's 1 second of possession
			// gives it 100.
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
