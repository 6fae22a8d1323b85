using UnityEngine;

namespace Staple
{
	/// <summary>Owns the game clocks (ids 0..2), updated every frame, and pauses game time.</summary>
	public class GameTime : SingletonBehaviour<GameTime>
	{
		readonly Clock[] clocks = { new Clock(), new Clock(), new Clock() };
		float previousTimeScale = 1f;

		void Update()
		{
			foreach (Clock clock in clocks)
				clock.Update(Time.deltaTime);
		}

		public Clock GetClock(int id)
		{
			return clocks[id];
		}

		public void Pause()
		{
			previousTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}

		public void Unpause()
		{
			Time.timeScale = previousTimeScale;
		}
	}
}
