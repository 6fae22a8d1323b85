/*
 * A named entry that holds a powerup item prefab.
 */
using System;

namespace WandWars
{
	[Serializable]
	public class WeightedItem
	{
		public string Name;
		public PowerupItem Prefab;
	}
}
