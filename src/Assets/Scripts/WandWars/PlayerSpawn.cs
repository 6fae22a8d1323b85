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
	public class PlayerSpawn : MonoBehaviour
	{
		public PlayerSpawnPoint[] SpawnPoints;
		public PlayerSpawnPoint LastUsedSpawnPoint { get; set; }
		public BallSpawnRuleType BallSpawnRuleType;
		public float CharacterShowDelay;
		public GameEntity Spawn(GameObject prefab, PlayerSpawnPoint spawnPoint = null) { throw new NotImplementedException(); }
		public GameEntity SpawnCharacter(Player player, PlayerSpawnPoint spawnPoint, bool activateImmunity, bool useCanvasAnchor, bool hideDashCounter, bool damageModule = false) { throw new NotImplementedException(); }
		public void SpawnBall(GameEntity entity) { throw new NotImplementedException(); }
	}

}
