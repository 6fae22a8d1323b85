/*
 * Editor-set description of a character: names, colour, prefabs and the portraits each screen
 * uses, plus lock and campaign flags.
 */
using System;
using UnityEngine;

namespace WandWars
{
	[Serializable]
	public class Character
	{
		public string Name;
		public string ShortName;
		public string LongDescription;
		public Color Color;
		public GameObject Prefab;
		public GameObject GhostPrefab;
		public Sprite Portrait;
		public Sprite PortraitDeselected;
		public Sprite HUDPortrait;
		public Sprite BigPortrait;
		public Sprite TrialsPortrait;
		public Sprite LeaderboardPortrait;
		public bool Locked;
		public bool IsNotPlayable;
		public bool HasCampaign;
		public bool LockedInCampaign;
		public int CampaignOrderIndex;

		/// <summary>
		/// As an auto-property it is not among Unity's serialized fields; CharacterSelection clears
		/// it on entry.
		/// </summary>
		public bool Confirmed { get; set; }
	}
}
