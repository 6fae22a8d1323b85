using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The persistent HUD objects on the Game object, handed to every match.</summary>
	public static class Hud
	{
		public static void Build(Game game)
		{
		}
	}
}
