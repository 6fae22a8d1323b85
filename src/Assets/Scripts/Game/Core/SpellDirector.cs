using System.Collections;
using System.Collections.Generic;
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
			if (CurrentCinematicEvent == null)
				StartCoroutine(PlayEvents());
		}

		private IEnumerator PlayEvents()
		{
			while (queue.Count > 0)
			{
				CurrentCinematicEvent = queue.Dequeue();

				// TODO after the Staple merge: pause ClockIDsToPause here (GameTime.GetClock)
				yield return new WaitForSeconds(CurrentCinematicEvent.Duration);
			}

			CurrentCinematicEvent = null;
		}
	}
}
