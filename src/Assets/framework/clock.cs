/*
 * Scales each frame's delta by its own TimeScale, so game systems can slow or pause separately.
 */
using UnityEngine;

namespace Staple
{
	public class Clock
	{
		public float TimeScale = 1f;
		public float PreviousTimeScale = 1f;

		public float DeltaTime { get; private set; }

		public void Update(float delta)
		{
			DeltaTime = delta * TimeScale;
		}
	}
}
