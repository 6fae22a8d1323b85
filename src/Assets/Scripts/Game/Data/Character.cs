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
		public bool Confirmed { get; set; }
	}

}
