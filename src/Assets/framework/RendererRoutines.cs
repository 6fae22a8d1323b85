/*
 * Coroutines that blink a UI element between two colours, through its CanvasRenderer tint or a
 * named colour property of its material; both overloads hand a setter to one shared timing loop.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Staple.Effects
{
	public static class RendererRoutines
	{
		public static IEnumerator BlinkColorRoutine(CanvasRenderer renderer, float blinkTime, Color from, Color to, float duration)
		{
			return Blink(color => renderer.SetColor(color), blinkTime, from, to, duration);
		}

		public static IEnumerator BlinkColorRoutine(Graphic graphic, string colorProperty, float blinkTime, Color from, Color to, float duration)
		{
			return Blink(color => graphic.material.SetColor(colorProperty, color), blinkTime, from, to, duration);
		}

		// Alternates to, from, to, ... every blinkTime for duration, then rests on from.
		static IEnumerator Blink(Action<Color> setColor, float blinkTime, Color from, Color to, float duration)
		{
			bool on = false;
			// Example: duration 1 and blinkTime 0.25 step at t = 0, 0.25, 0.5 and 0.75, giving to,
			// from, to, from, then the final from; with duration 0 only from is set.
			for (float t = 0f; t < duration; t += blinkTime)
			{
				on = !on;
				setColor(on ? to : from);
				yield return new WaitForSeconds(blinkTime);
			}
			setColor(from);
		}
	}
}
