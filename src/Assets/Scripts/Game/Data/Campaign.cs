/*
 * Data shapes for a campaign ladder stored as JSON: a character and its ordered levels. Each level
 * has a match type, score limit, retry count, entities with their minions, opening dialogue and an
 * item list.
 */
using System;
using UnityEngine;

namespace WandWars
{
	// Campaign ladders, read from Resources "Campaign/<name>" (JSON).

	[Serializable]
	public class Campaign
	{
		public string Character;
		public CampaignLevel[] Levels;
	}

	[Serializable]
	public class CampaignLevel
	{
		public string LevelName;
		public bool IsCutscene;
		public MatchType MatchType;
		public int ScoreLimit;
		public int NumberOfRetries;
		public CampaignEntity[] Entities = new CampaignEntity[0];
		public DialogueEntry[] StartDialogue = new DialogueEntry[0];
		public bool DisableSpawners;
		public string[] CustomItemList = new string[0];
	}

	[Serializable]
	public class CampaignEntity
	{
		public string Name;
		public bool IsPlayer;
		public int TeamIndex = -1;
		public int Difficulty;
		public Vector3[] AltSpawnPoints = new Vector3[0];
		public string[][] Powerups;
		public bool RandomizePowerups;
		public CampaignEntityMinion[] Minions = new CampaignEntityMinion[0];
	}

	[Serializable]
	public class CampaignEntityMinion
	{
		public string Name;
		public int Difficulty;
	}

	[Serializable]
	public class DialogueEntry
	{
		public string Name;
		public string Text;
	}
}
