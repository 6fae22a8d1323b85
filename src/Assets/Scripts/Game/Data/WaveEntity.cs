/*
 * Holds one spawnable enemy's stats, rewards, prefab, spawned entity, and chances for shields and
 * heart drops.
 */
using UnityEngine;

namespace WandWars
{
	public class WaveEntity
	{
		public string Name;
		public string DisplayName;
		public int EnemyIndex;
		public int Skill;
		public int Loot;
		public int Lives;
		public int Points;

		public GameObject Prefab;
		public GameEntity Entity;

		public float ShieldChance;
		public float HeartDropChance;
		public FloatRange NumHearts;
	}
}
