/*
 * Ball rule a PlayerSpawn stores; arena scenes set DoNotSpawn for Pretrialgrounds, otherwise
 * NoBall.
 */
namespace WandWars
{
	public enum BallSpawnRuleType
	{
		AllGetBall,
		NoBall,
		DoNotSpawn,
	}
}
