using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class CampaignTests
	{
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
		public void SavedProgressAndSettingsSurviveARestart()
		{
			string folder = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			TestHost.Start(folder);
			Game.Progress.Unlock("hat");
			Game.Progress.UnlockPoints = 120;
			Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Legendary).LevelIndex = 1;
			Game.Progress.CampaignCompletion["apprentice"] = new[] { CampaignDifficulty.Normal };
			AchievementManager.Instance.CompleteAchievement(AchievementID.NAPPA);
			Game.Settings.DisableXP = true;
			Game.Settings.Save();

			TestHost.Start(folder);
			Assert.True(Game.Progress.IsUnlocked("hat"));
			Assert.Equal(120, Game.Progress.UnlockPoints);
			Assert.Equal(1, Game.Progress.GetCampaignSession("apprentice", CampaignDifficulty.Legendary).LevelIndex);
			Assert.Equal(new[] { CampaignDifficulty.Normal }, Game.Progress.CampaignCompletion["apprentice"]);
			Assert.True(Game.Progress.IsAchievementComplete(AchievementID.NAPPA));
			Assert.True(Game.Settings.DisableXP);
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
			progress.InitializeDefaults();
			Assert.Equal(new[] { "arena" }, progress.UnlockedContent);
			Assert.Equal(new[] { "apprentice" }, progress.CampaignCompletion.Keys);
			Assert.Equal(new[] { "apprentice" }, progress.CampaignSave.Keys);

			var session = progress.GetCampaignSession("apprentice", CampaignDifficulty.Normal);
			Assert.Same(session, progress.GetCampaignSession("apprentice", CampaignDifficulty.Normal));
			Assert.Equal("demon", progress.GetCampaignSession("demon", CampaignDifficulty.Legendary).CampaignID);
			Assert.False(progress.CampaignSave.ContainsKey("demon"));

			progress.UnlockPoints = 250;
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
			CampaignDirector.CreateCampaignMatch(0);
			CampaignDirector.CreateCampaignMatch(0);
			Assert.Equal(2, level.NumberOfRetries);
			Assert.False(CampaignDirector.IsThisLastLevel);

			CampaignDirector.Session.LevelIndex = 1;
			Assert.True(CampaignDirector.IsThisLastLevel);
			Assert.IsType<Cutscene>(CampaignDirector.CreateCampaignMatch(1));
			Assert.Equal(0, CampaignDirector.CampaignLevel.NumberOfRetries);
		}
	}
}
