/*
 * Drives the campaign through the hosted game. The tests navigate from the main menu by keys, play
 * through dialogue, a loss and retry, a win and the closing cutscene, and check how completion,
 * achievements and the saved session are recorded. Other tests load an inline JSON campaign to
 * check per-round power-ups, item lists, disabled spawners and minions. The remaining tests check
 * that progress and settings survive a restart and how GameProgress fills defaults, sessions and
 * unlocks. Until polls one frame at a time, so waits adapt to the game's timing instead of relying
 * on fixed frame counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using WandWars.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace WandWars.Tests
{
	public class CampaignTests
	{
		/// <summary>
		/// Waits at most 1500 frames (25 s at 1/60 s). The final assert fails the test if the
		/// condition never became true.
		/// </summary>
		static void Until(GameHost host, Func<bool> condition)
		{
			for (int i = 0; i < 1500 && !condition(); i++)
				host.Frames(1);
			Assert.True(condition());
		}

		// The round has begun once the players have control.
		static void Kill(GameHost host, Player player)
		{
			Until(host, () => PlayerInput.Enabled && player.HasEntities);
			host.Frames(2);
			player.PrimaryEntity.Die(null, true);
		}

		[Fact]
		public void CampaignRunsFromTheSelectThroughDialogueRetryAndWinToTheCutscene()
		{
			var host = TestHost.StartAtMainMenu();
			// Two Left presses and C on the main menu reach the campaign select. C again starts
			// the first level: a Deathmatch in "Arena" where the campaign player meets a
			// difficulty-20 demon.
			host.Keys("LeftArrow", "LeftArrow", "C", "wait 30");
			Assert.True(TestHost.Shows("The Apprentice"));
			host.Keys("C", "wait 60");
			var match = Assert.IsType<Deathmatch>(Game.State);
			Assert.Equal("Arena", match.LevelName);
			Assert.Equal(new[] { "The Apprentice", "The Demon" }, match.Players.Select(p => p.Name));
			Assert.Same(CampaignDirector.Player, match.Players[0]);
			Assert.Equal(20, match.Players[1].BotDifficulty);

			Until(host, () => TestHost.Shows("Your first lesson, apprentice!"));
			// The line is still shown after 2 s, so the dialogue waits for input. C moves to the
			// reply, and a second C after a short wait closes the dialogue.
			host.Frames(120);
			Assert.True(TestHost.Shows("Your first lesson, apprentice!"));
			host.Keys("C");
			Until(host, () => TestHost.Shows("Bring it on."));
			host.Keys("wait 5", "C");
			// Losing shows the Retry and Quit menu and leaves the level index at 0.
			Kill(host, match.Players[0]);
			Until(host, () => TestHost.Shows("> Retry"));
			Assert.True(TestHost.Shows("Quit"));
			Assert.Equal(0, CampaignDirector.Session.LevelIndex);

			// C takes the highlighted Retry and builds a new Deathmatch with one retry counted.
			// Winning that match does not replay the opening line. It moves the live and saved
			// session to level 1 with positive points and time.
			host.Keys("C");
			Until(host, () => Game.State != match && Game.State is Deathmatch);
			match = (Deathmatch)Game.State;
			Assert.Equal(1, CampaignDirector.CampaignLevel.NumberOfRetries);
			Kill(host, match.Players[1]);
			Assert.False(TestHost.Shows("Your first lesson, apprentice!"));
			Until(host, () => TestHost.Shows("> Continue"));
			Assert.Equal(1, CampaignDirector.Session.LevelIndex);
			Assert.True(CampaignDirector.Session.Points > 0 && CampaignDirector.Session.Time > 0);
			Assert.Equal(1, Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Normal).LevelIndex);

			host.Keys("C");
			// Continuing from the last level leads to a Cutscene.
			Until(host, () => Game.State is Cutscene);
			Until(host, () => TestHost.Shows("This is not over."));
		}

		// Per-round power-ups for the demon and a level item list, then a level with the spawners off and two demons with their own minions.
		const string ItemsCampaign = @"{ ""Character"": ""apprentice"", ""Levels"": [
			{ ""LevelName"": ""Arena"", ""MatchType"": ""Deathmatch"", ""ScoreLimit"": 2, ""CustomItemList"": [ ""Haste"" ], ""Entities"": [
				{ ""Name"": ""apprentice"", ""IsPlayer"": true }, { ""Name"": ""demon"", ""Powerups"": [ [ ""Shield"" ], [ ""Haste"", ""Shield"" ] ] } ] },
			{ ""LevelName"": ""Arena"", ""MatchType"": ""Deathmatch"", ""ScoreLimit"": 1, ""DisableSpawners"": true, ""Entities"": [
				{ ""Name"": ""apprentice"", ""IsPlayer"": true }, { ""Name"": ""demon"", ""Minions"": [ { ""Name"": ""knight"" } ] },
				{ ""Name"": ""demon"", ""Minions"": [ { ""Name"": ""knight"" }, { ""Name"": ""knight"" } ] } ] } ] }";

		/// <summary>
		/// Starts the match state directly and returns once round 1 has begun and the players have
		/// control.
		/// </summary>
		static MatchBase Play(GameHost host, Staple.GameState state)
		{
			var match = (MatchBase)state;
			Game.GameStateMachine.Start(match);
			Until(host, () => match.RoundNumber == 1 && PlayerInput.Enabled);
			return match;
		}

		static void AssertDrops(GameHost host, params string[] names)
		{
			// Waits until exactly two items are on the arena, then checks that each one is named
			// in the list, such as the level's CustomItemList.
			Until(host, () => Object.FindObjectsOfType<PowerupItem>().Length == 2);
			Assert.All(Object.FindObjectsOfType<PowerupItem>(), item => Assert.Contains(item.name, names));
		}

		[Fact]
		public void ALevelsPowerupsItemListDisabledSpawnersAndMinionsActOnTheArena()
		{
			var host = TestHost.StartAtMainMenu();
			Resources.Register("Campaign/items", new TextAsset(ItemsCampaign));
			var match = Play(host, CampaignDirector.LoadCampaign("items", CampaignDifficulty.Normal, InputManager.Devices[0]));
			var demon = match.Players[1];
			// The demon's first Powerups entry, Shield, is granted in round 1. ScoreLimit 2 lets
			// one kill lead to round 2, where the second entry, Haste and Shield, arrives in that
			// order.
			Until(host, () => demon.PrimaryEntity.Inventory.Items.Count == 1);
			Assert.Equal("Shield", demon.PrimaryEntity.Inventory.Items[0].name);
			AssertDrops(host, "Haste");

			Kill(host, match.Players[0]);
			Until(host, () => match.RoundNumber == 2 && demon.PrimaryEntity != null && demon.PrimaryEntity.Inventory.Items.Count == 2);
			Assert.Equal(new[] { "Haste", "Shield" }, demon.PrimaryEntity.Inventory.Items.Select(i => i.name));
			AssertDrops(host, "Haste");

			match = Play(host, CampaignDirector.CreateCampaignMatch(1));
			// Counting knights by owner gives 0, 1 and 2, which matches each entity's Minions.
			// DisableSpawners leaves both spawners inactive.
			Assert.Equal(new[] { 0, 1, 2 }, match.Players.Select(p => Object.FindObjectsOfType<Knight>().Count(k => k.SpellOwner.Player == p)));
			Assert.Equal(2, Level.PowerupSpawners.Length);
			Assert.All(Level.PowerupSpawners, spawner => Assert.False(spawner.gameObject.activeSelf));
		}

		[Fact]
		public void FinishingTheLastLevelRecordsTheCompletion()
		{
			var host = TestHost.StartAtMainMenu();
			// A saved Legendary session at index 1, the last level, makes the menu path open
			// straight into the closing cutscene.
			var session = Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Legendary);
			session.LevelIndex = 1;
			host.Keys("LeftArrow", "LeftArrow", "C", "wait 30", "DownArrow", "C");
			Until(host, () => TestHost.Shows("This is not over."));
			var cutscene = Assert.IsType<Cutscene>(Game.State);
			var demon = cutscene.Players[1].PrimaryEntity;
			host.Keys("wait 5", "C");
			Until(host, () => TestHost.Shows("On to the Trials!"));
			// Once the next line is shown, the demon entity is gone.
			Assert.True(demon == null);
			host.Keys("wait 5", "C", "wait 5");

			// Completing the campaign records Legendary in both Progress and Statistics, completes
			// both achievements, and resets the session index to −1. The game then moves on to
			// Trials.
			Assert.Equal(new[] { CampaignDifficulty.Legendary }, Game.Progress.CampaignCompletion["apprentice"]);
			Assert.Equal(new[] { CampaignDifficulty.Legendary }, Statistics.CampaignCompletion["apprentice"]);
			Assert.True(Game.Progress.IsAchievementComplete(AchievementID.THE_APPRENTICE));
			Assert.True(Game.Progress.IsAchievementComplete(AchievementID.ZERO_TO_HERO));
			Assert.Equal(-1, session.LevelIndex);
			Until(host, () => Game.State is Trials);
		}

		[Fact]
		public void SavedProgressAndSettingsSurviveARestart()
		{
			// A unique temporary folder lets the second Start read back only what the first run
			// saved.
			string folder = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			TestHost.Start(folder);
			Game.Progress.Unlock("hat");
			Game.Progress.UnlockPoints = 120;
			Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Legendary).LevelIndex = 1;
			Game.Progress.CampaignCompletion["apprentice"] = new[] { CampaignDifficulty.Normal };
			AchievementManager.Instance.CompleteAchievement(AchievementID.NAPPA); // saves the progress
			Game.Settings.DisableXP = true;
			Game.Settings.Save();

			TestHost.Start(folder);
			Assert.True(Game.Progress.IsUnlocked("hat"));
			Assert.Equal(120, Game.Progress.UnlockPoints);
			Assert.Equal(1, Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Legendary).LevelIndex);
			Assert.Equal(new[] { CampaignDifficulty.Normal }, Game.Progress.CampaignCompletion["apprentice"]);
			Assert.True(Game.Progress.IsAchievementComplete(AchievementID.NAPPA));
			Assert.True(Game.Settings.DisableXP);
			// With the saved settings loaded, even an id that was never unlocked reports as
			// unlocked.
			Assert.True(Game.Progress.IsUnlocked("anything"));
		}

		[Fact]
		public void ProgressDefaultsSessionsAndUnlocks()
		{
			TestHost.Start();
			Game.GlobalResources.DefaultUnlockedContent = new[] { "arena" };
			Game.GlobalResources.Unlocks = new[]
			{
				new UnlockItem { ID = "forest", PointsToUnlock = 300 },
				new UnlockItem { ID = "hat", PointsToUnlock = 100 },
				new UnlockItem { ID = "cape", PointsToUnlock = 200 },
			};
			var progress = new GameProgress { CampaignCompletion = new Dictionary<string, CampaignDifficulty[]> { { "demon", new CampaignDifficulty[0] } } };
			// InitializeDefaults copies the default content and leaves only "apprentice" as a key
			// in both campaign maps, dropping "demon".
			progress.InitializeDefaults();
			Assert.Equal(new[] { "arena" }, progress.UnlockedContent);
			Assert.Equal(new[] { "apprentice" }, progress.CampaignCompletion.Keys);
			Assert.Equal(new[] { "apprentice" }, progress.CampaignSave.Keys);

			var session = progress.GetCampaignSession("apprentice", CampaignDifficulty.Normal);
			// Repeated calls return the same session object. The "demon" session carries its id
			// but is not stored in CampaignSave.
			Assert.Same(session, progress.GetCampaignSession("apprentice", CampaignDifficulty.Normal));
			Assert.Equal("demon", progress.GetCampaignSession("demon", CampaignDifficulty.Legendary).CampaignID);
			Assert.False(progress.CampaignSave.ContainsKey("demon"));

			progress.UnlockPoints = 250;
			// At 250 points, hat (100) and cape (200) unlock, listed in cost order. A second call
			// returns nothing new, and forest follows at 300.
			Assert.Equal(new[] { "hat", "cape" }, progress.UpdateAndGetUnlocks().Select(x => x.ID));
			Assert.Empty(progress.UpdateAndGetUnlocks());
			progress.UnlockPoints = 300;
			Assert.Equal(new[] { "forest" }, progress.UpdateAndGetUnlocks().Select(x => x.ID));
		}

		[Fact]
		public void RetriesCountOnTheSameLevelAndTheLastLevelIsKnown()
		{
			TestHost.Start();
			CampaignDirector.LoadCampaign("apprentice");
			var level = CampaignDirector.CampaignLevel;
			Assert.Equal(0, level.NumberOfRetries);
			// Each build of the same level index counts one retry, so two builds give 2.
			CampaignDirector.CreateCampaignMatch(0);
			CampaignDirector.CreateCampaignMatch(0);
			Assert.Equal(2, level.NumberOfRetries);
			Assert.False(CampaignDirector.IsThisLastLevel);

			CampaignDirector.Session.LevelIndex = 1;
			Assert.True(CampaignDirector.IsThisLastLevel);
			// The last level, index 1, builds a Cutscene, and its own retry count starts at 0.
			Assert.IsType<Cutscene>(CampaignDirector.CreateCampaignMatch(1));
			Assert.Equal(0, CampaignDirector.CampaignLevel.NumberOfRetries);
		}
	}
}
