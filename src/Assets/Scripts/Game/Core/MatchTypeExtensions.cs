/*
 * Classifies MatchType values for match rules and maps them to and from the names shown to
 * players, using each name's array position as its enum value.
 */
using System;

namespace WandWars
{
	public static class MatchTypeExtensions
	{
		// Indexed by MatchType; the mode carousel shows these texts.
		private static readonly string[] humanNames = { "Versus", "Team Versus", "Merlinball", "Hexout", "Team Hexout", "Tutorial", "Trials" };

		public static bool IsOutBased(this MatchType type)
		{
			return type == MatchType.Hexout || type == MatchType.TeamHexout;
		}

		public static bool IsTeam(this MatchType type)
		{
			return type == MatchType.TeamDeathmatch || type == MatchType.TeamHexout || type == MatchType.Merlinball;
		}

		public static bool HasBall(this MatchType type)
		{
			return type == MatchType.Deathmatch || type == MatchType.TeamDeathmatch || type == MatchType.Merlinball;
		}

		// Rounds end when one side is left; the other modes respawn the dead.
		public static bool IsSkippable(this MatchType type)
		{
			return type == MatchType.Deathmatch || type == MatchType.TeamDeathmatch;
		}

		public static string ToHumanName(this MatchType type)
		{
			// The value indexes the array directly, so it must lie within the seven names.
			return humanNames[(int) type];
		}

		public static MatchType FromHumanName(this MatchType type, string humanName)
		{
			// The match ignores case: "team versus" gives index 1, which is cast to MatchType; an
			// unknown name returns the receiver unchanged.
			int index = Array.FindIndex(humanNames, x => string.Equals(x, humanName, StringComparison.OrdinalIgnoreCase));
			return index < 0 ? type : (MatchType) index;
		}
	}
}
