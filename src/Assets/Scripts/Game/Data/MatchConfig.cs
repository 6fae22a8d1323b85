/*
 * Match options with their defaults: deathmatch, a score limit of 3, ball speed 10 and bot
 * difficulty 50.
 */
namespace WandWars
{
	public class MatchConfig
	{
		public MatchType MatchType { get; set; } = MatchType.Deathmatch;
		public int ScoreLimit { get; set; } = 3;
		public float BallSpeed { get; set; } = 10f;
		public bool IsCampaign { get; set; }
		public int BotDifficulty { get; set; } = 50;
		public Loadout Loadout { get; set; }
	}
}
