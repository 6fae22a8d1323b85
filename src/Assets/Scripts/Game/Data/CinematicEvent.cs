/*
 * A queued pause: its kind, its length in seconds and the clock IDs it freezes.
 */
namespace WandWars
{
	public class CinematicEvent
	{
		public CinematicEventType EventType;
		public float Duration;
		public int[] ClockIDsToPause;
	}
}
