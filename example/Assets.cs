using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The GlobalResources asset: a few characters, stages and teams with blank placeholder art.</summary>
	public static class Assets
	{
		public static GlobalResources BuildResources()
		{
			var resources = new GlobalResources();
			resources.SpawnList = new List<WeightedItem>();
			resources.Stages = new List<Stage>
			{
				new Stage { SceneName = "Arena", DisplayName = "Arcane Arena", Color = Color.white },
				new Stage { SceneName = "Forest", DisplayName = "Wizard Woods", Color = Color.white },
				new Stage { SceneName = "Random", DisplayName = "Random", Color = Color.white },
			};
			resources.Teams = new List<Team>
			{
				new Team { Name = "Red", Color = new Color(1f, 0.2f, 0.2f, 1f) },
				new Team { Name = "Blue", Color = new Color(0.2f, 0.4f, 1f, 1f) },
			};
			resources.Unlocks = new UnlockItem[0];
			resources.DefaultUnlockedContent = new string[0];
			Serialize(resources, "_characters", new List<Character>
			{
				Character("The Apprentice", "apprentice", true, 0),
				Character("The Demon", "demon", false, 1),
				Character("The Challenger", "challenger", false, 2),
				Character("The Referee", "referee", false, 3),
			});
			Serialize(resources, "_deviceButtonSpriteSets", new GlobalResources.DeviceButtonSpriteSet[0]);
			Serialize(resources, "_emojis", new Emoji[0]);
			EngineLoop.LoadAsset(resources);
			return resources;
		}

		static Character Character(string name, string shortName, bool hasCampaign, int index)
		{
			return new Character { Name = name, ShortName = shortName, HasCampaign = hasCampaign, CampaignOrderIndex = index, Color = Color.white };
		}

		/// <summary>Sets a private serialized field, as Unity's serializer does when it loads an asset.</summary>
		static void Serialize(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}
	}
}
