/*
 * Stores the player's saved progress: unlocked content ids, per-character campaign completion and
 * sessions, achievement flags and unlock points. InitializeDefaults must run on a loaded or new
 * save before the other methods, because they read the collections without null checks.
 * InitializeDefaults merges in the default unlocks and campaign entries. UpdateAndGetUnlocks
 * checks the point total against each unlock's threshold and uses Unlock to add ids.
 * GetCampaignSession hands out sessions and stores new ones only for campaigns that already have
 * an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WandWars
{
	[Serializable, FullSerializer.fsObject]
	public class GameProgress : SaveFile<GameProgress>
	{
		public List<string> UnlockedContent;
		/// <summary>
		/// Maps a character's ShortName to its completed difficulties; InitializeDefaults keeps
		/// entries only for characters that have a campaign.
		/// </summary>
		public Dictionary<string, CampaignDifficulty[]> CampaignCompletion;
		/// <summary>
		/// Per campaign id, one session per difficulty; GetCampaignSession adds to the inner
		/// dictionary but never creates a campaign key.
		/// </summary>
		public Dictionary<string, Dictionary<CampaignDifficulty, CampaignSession>> CampaignSave;
		/// <summary>
		/// Marked optional for serialization, so older saves without it can load with it null;
		/// InitializeDefaults then creates it.
		/// </summary>
		[System.Runtime.Serialization.OptionalField]
		public Dictionary<AchievementID, bool> AchievementCompletion;
		public int UnlockPoints;


		/// <summary>
		/// Running it twice changes nothing further, since it only fills null collections and adds
		/// missing entries.
		/// </summary>
		public override void InitializeDefaults()
		{
			if (this.UnlockedContent == null)
				this.UnlockedContent = new List<string>();
			// Defaults are merged rather than replacing the list, so ids the player already
			// unlocked are kept and none are added twice.
			foreach (var id in Game.GlobalResources.DefaultUnlockedContent)
				if (!this.UnlockedContent.Contains(id))
					this.UnlockedContent.Add(id);
			if (this.CampaignCompletion == null)
				this.CampaignCompletion = new Dictionary<string, CampaignDifficulty[]>();
			if (this.CampaignSave == null)
				this.CampaignSave = new Dictionary<string, Dictionary<CampaignDifficulty, CampaignSession>>();
			var chars = Game.GlobalResources.GetCharacters(true);
			foreach (var c in chars)
			{
				if (c.HasCampaign)
				{
					if (!this.CampaignCompletion.ContainsKey(c.ShortName))
						this.CampaignCompletion.Add(c.ShortName, new CampaignDifficulty[] { });
					if (!this.CampaignSave.ContainsKey(c.ShortName))
						this.CampaignSave.Add(c.ShortName, new Dictionary<CampaignDifficulty, CampaignSession>());
				}
				else
				{
					// A character without a campaign loses its completion entry, but its
					// CampaignSave entry is left as it is.
					this.CampaignCompletion.Remove(c.ShortName);
				}
			}
			if (this.AchievementCompletion == null)
				this.AchievementCompletion = new Dictionary<AchievementID, bool>();
		}

		/// <summary>
		/// Returns true only when the id is newly added, which lets UpdateAndGetUnlocks report each
		/// unlock once.
		/// </summary>
		public bool Unlock(string id)
		{
			if (!this.UnlockedContent.Contains(id))
			{
				this.UnlockedContent.Add(id);
				return true;
			}
			return false;
		}

		public List<WandWars.UnlockItem> UpdateAndGetUnlocks()
		{
			var output = new List<UnlockItem>();
			// Points are compared, not spent, and results come cheapest first; e.g. with 150
			// points and items at 100 and 200, only the 100 item is returned, and a second call
			// returns an empty list.
			foreach (var item in Game.GlobalResources.Unlocks.OrderBy(x => x.PointsToUnlock))
			{
				if (this.UnlockPoints >= item.PointsToUnlock && Unlock(item.ID))
				{
					output.Add(item);
				}
			}
			return output;
		}

		public WandWars.CampaignSession GetCampaignSession(string campaignID, CampaignDifficulty difficulty)
		{
			Dictionary<CampaignDifficulty, CampaignSession> campaignSessions = null;
			CampaignSession session = null;
			if (this.CampaignSave.TryGetValue(campaignID, out campaignSessions))
			{
				if (!this.CampaignSave[campaignID].TryGetValue(difficulty, out session))
				{
					session = new CampaignSession()
					{
						CampaignID = campaignID,
						CampaignDifficulty = difficulty,
					};
					// Storing the new session means later calls for this campaign and difficulty
					// return the same object.
					this.CampaignSave[campaignID].Add(difficulty, session);
				}
			}
			else
			{
				// For an unknown campaign id the new session is not stored, so changes to it do
				// not reach CampaignSave.
				session = new CampaignSession()
				{
					CampaignID = campaignID,
					CampaignDifficulty = difficulty,
				};
			}
			return session;
		}

		public bool IsUnlocked(string id)
		{
			// With DisableXP set, every id counts as unlocked whatever UnlockedContent holds.
			if (Game.Settings.DisableXP)
				return true;
			return this.UnlockedContent.Contains(id);
		}

		public bool IsAchievementComplete(AchievementID achievementID)
		{
			bool output = false;
			// A missing id leaves output at false.
			this.AchievementCompletion.TryGetValue(achievementID, out output);
			return output;
		}

		public void SetAchievementCompletion(AchievementID achievementID, bool value)
		{
			bool exists = false;
			// Adds the flag if absent, otherwise overwrites it.
			if (!this.AchievementCompletion.TryGetValue(achievementID, out exists))
				this.AchievementCompletion.Add(achievementID, value);
			else
				this.AchievementCompletion[achievementID] = value;
		}
	}
}
