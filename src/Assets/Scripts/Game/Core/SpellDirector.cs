/*
 * Plays queued cinematic events in order inside a single coroutine. Each event freezes the listed
 * GameTime clocks, waits its duration in Unity time, then restores the scales it saved.
 */
using System.Collections;
using System.Collections.Generic;
using Staple;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// Plays cinematic events (death pauses, spell slow-downs) one after another.
	/// </summary>
	public class SpellDirector : Singleton<SpellDirector>
	{
		private readonly Queue<CinematicEvent> queue = new Queue<CinematicEvent>();

		public CinematicEvent CurrentCinematicEvent { get; private set; }

		public void QueueCinematicEvent(CinematicEvent cinematicEvent)
		{
			queue.Enqueue(cinematicEvent);
			// The current event is null only between runs, so one coroutine drains the queue and
			// later events simply join it.
			if (CurrentCinematicEvent == null)
				StartCoroutine(PlayEvents());
		}

		private IEnumerator PlayEvents()
		{
			while (queue.Count > 0)
			{
				CurrentCinematicEvent = queue.Dequeue();
				int[] ids = CurrentCinematicEvent.ClockIDsToPause;
				float[] timeScales = new float[ids.Length];

				for (int i = 0; i < ids.Length; i++)
				{
					Clock clock = GameTime.Instance.GetClock(ids[i]);
					// Saved before zeroing, so a clock that was already slowed returns to its own
					// scale; for example, 0.5 comes back as 0.5.
					timeScales[i] = clock.TimeScale;
					clock.TimeScale = 0f;
				}

				yield return new WaitForSeconds(CurrentCinematicEvent.Duration);

				for (int i = 0; i < ids.Length; i++)
					GameTime.Instance.GetClock(ids[i]).TimeScale = timeScales[i];
			}

			CurrentCinematicEvent = null;
		}
	}
}
