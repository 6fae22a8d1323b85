/*
 * One kill record: time, victim, killer, multi-kill count and spell ID.
 */
namespace WandWars
{
	public class KillInfo
	{
		public float Time;
		public Player Victim;
		public Player Killer;
		public int MultiKillCount;
		public int SpellID;
	}
}
