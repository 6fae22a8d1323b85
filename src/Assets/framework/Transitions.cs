using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Staple
{
	public enum TransitionType
	{
		Diamond,
		Swipe,
	}

	/// <summary>A screen transition: In() covers the screen, Out() uncovers it.</summary>
	public interface ITransition
	{
		GameObject gameObject { get; }
		IEnumerator In();
		IEnumerator Out();
	}

	public static class Transitions
	{
		static readonly Dictionary<TransitionType, ScreenTransition> transitions = new Dictionary<TransitionType, ScreenTransition>();

		/// <summary>The shared transition of that type, created on first use.</summary>
		public static ITransition GetTransitionOfType(TransitionType type)
		{
			ScreenTransition transition;
			if (!transitions.TryGetValue(type, out transition) || transition == null)
			{
				var go = new GameObject(type + "Transition");
				Object.DontDestroyOnLoad(go);
				transition = transitions[type] = go.AddComponent<ScreenTransition>();
				go.SetActive(false);
			}
			return transition;
		}

		// Stand-in for the game's transition art (a diamond wipe, a swipe): shown for a short fixed time.
		// Timed in unscaled time, since MatchBase plays the round transition while game time is paused.
		class ScreenTransition : MonoBehaviour, ITransition
		{
			const float Duration = 0.3f;

			public IEnumerator In()
			{
				gameObject.SetActive(true);
				for (float t = 0f; t < Duration; t += Time.unscaledDeltaTime)
					yield return null;
			}

			public IEnumerator Out()
			{
				for (float t = 0f; t < Duration; t += Time.unscaledDeltaTime)
					yield return null;
				gameObject.SetActive(false);
			}
		}
	}
}
