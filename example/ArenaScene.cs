using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The arena scenes the matches load by name.</summary>
	public static class ArenaScene
	{
		public static void Build(Transform root, string name)
		{
		}
	}
}
