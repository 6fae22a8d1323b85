/*
 * Holds one wave's entities and an optional time limit. The wave counts as complete when no
 * entities remain or the time runs out, and time is unlimited by default.
 */
using System.Collections.Generic;

namespace WandWars
{
	public class Wave
	{
		public int Value;
		public bool IsTimed;
		public List<WaveEntity> Entities = new List<WaveEntity>();

		public bool IsComplete { get { return Entities.Count <= 0 || TimeRemaining <= 0f; } }
		public float TimeRemaining = float.PositiveInfinity;
	}
}
