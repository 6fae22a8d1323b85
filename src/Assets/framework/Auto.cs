using System;
using System.Collections;
using UnityEngine;

public enum EaseType
{
	Linear,
	QuadIn,
	QuadOut,
	BackIn,
	BackOut,
	ElasticOut,
}

/// <summary>Tween coroutines: each steps with Time.deltaTime, applies the ease and ends exactly at the target.</summary>
public static class Auto
{
	public static IEnumerator Float(float from, float to, float duration, Action<float> setter, EaseType easeType = EaseType.Linear)
	{
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			float e = Ease(easeType, t / duration);
			setter(from * (1f - e) + to * e);
			yield return null;
		}
		setter(to);
	}

	public static IEnumerator Vector2(Vector2 from, Vector2 to, float duration, Action<Vector2> setter, EaseType easeType = EaseType.Linear)
	{
		return Float(0f, 1f, duration, e => setter(new Vector2(from.x * (1f - e) + to.x * e, from.y * (1f - e) + to.y * e)), easeType);
	}

	/// <summary>Tweens localScale from its value when the routine starts (so it can wait in a RoutineSequence).</summary>
	public static IEnumerator ScaleTo(Transform transform, Vector3 scale, float duration, EaseType easeType = EaseType.Linear)
	{
		Vector3 from = transform.localScale;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			transform.localScale = Lerp(from, scale, Ease(easeType, t / duration));
			yield return null;
		}
		transform.localScale = scale;
	}

	/// <summary>The colour at the current time of a smooth ping-pong from -> to -> from taking period seconds.</summary>
	public static Color Wave(float period, Color from, Color to)
	{
		float t = (1f - MathF.Cos(2f * MathF.PI * Time.time / period)) / 2f;
		return from * (1f - t) + to * t;
	}

	/// <summary>Unclamped lerp, exactly b at t = 1.</summary>
	internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a * (1f - t) + b * t;
	}

	internal static float Ease(EaseType easeType, float t)
	{
		const float back = 1.70158f;
		switch (easeType)
		{
			case EaseType.QuadIn:
				return t * t;
			case EaseType.QuadOut:
				return t * (2f - t);
			case EaseType.BackIn:
				return t * t * ((back + 1f) * t - back);
			case EaseType.BackOut:
				t -= 1f;
				return t * t * ((back + 1f) * t + back) + 1f;
			case EaseType.ElasticOut:
				return t <= 0f || t >= 1f ? t : MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * 2f * MathF.PI / 3f) + 1f;
			default:
				return t;
		}
	}
}
