using UnityEngine;

namespace WandWars.Example
{
	/// <summary>The Game object's audio: the AudioManager with its tracks and mixer groups, and the sound pool.</summary>
	public static class Audio
	{
		public static void Build(GameObject game)
		{
		}
	}
}
