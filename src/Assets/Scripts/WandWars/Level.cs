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
	public class Level : MonoBehaviour
	{
		public static Level Instance { get; set; }
		public static PlayerSpawn PlayerSpawn { get; set; }
		public static Component[] PowerupSpawners { get; set; }
		public static void StartLevel() { throw new NotImplementedException(); }
		public static void ResetLevel() { throw new NotImplementedException(); }
		public static void AddStartHandler(ILevelStartHandler handler) { throw new NotImplementedException(); }
		public bool NoMusic;
		public AudioClip Track;
		public bool EnableCustomSpawnList;
		public List<WeightedItem> CustomSpawnList;
	}

}
