/*
 * Stores a lobby slot's chosen character and bot difficulty, where a negative difficulty means a
 * human player. Difficulty becomes a level label. For example, 45 gives "LVL 4", 100 or more gives
 * "LVL 10", and -1 gives "LVL 0".
 */
using UnityEngine;
using Staple;

namespace WandWars
{
	[System.Serializable][FullSerializer.fsObject]
	public class CharacterSelectionConfig
	{
		public int Difficulty = -1;
		public int CharacterIndex { get; set; }

		public bool IsBot {  get { return Difficulty >= 0; } }

		public CharacterSelectionConfig () {}

		public string GetDifficultyString()
		{
			return GetDifficultyString(Difficulty);
		}

		public static string GetDifficultyString(int difficulty)
		{
			if (difficulty >= 100)
			{
				return "LVL 10";
			}
			else
			{
				return "LVL " + (difficulty / 10);
			}
		}
	}
}
