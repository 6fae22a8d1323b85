using System;
using System.Collections;
using UnityEngine;
using Staple;
using Object = UnityEngine.Object;

public static class GlobalExtensions
{
	/// <summary>Runs the action after seconds of game time, as a coroutine of the behaviour.</summary>
	public static void ExecuteAfter(this MonoBehaviour self, float seconds, Action action)
	{
		self.StartCoroutine(After(seconds, action));
	}

	/// <summary>Same, counting the time of the GameTime clock with that id.</summary>
	public static void ExecuteAfter(this MonoBehaviour self, float seconds, int clockId, Action action)
	{
		self.StartCoroutine(After(seconds, clockId, action));
	}

	static IEnumerator After(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	static IEnumerator After(float seconds, int clockId, Action action)
	{
		for (float t = 0f; t < seconds; t += GameTime.Instance != null ? GameTime.Instance.GetClock(clockId).DeltaTime : Time.deltaTime)
			yield return null;
		action();
	}

	/// <summary>Instantiates the prefab as a child of this component's transform, at localPosition.</summary>
	public static T InstantiateAndParent<T>(this Component self, T prefab, Vector3 localPosition = default(Vector3)) where T : Object
	{
		T clone = Object.Instantiate(prefab);
		Transform transform = TransformOf(clone);
		transform.SetParent(self.transform, false);
		transform.localPosition = localPosition;
		return clone;
	}

	internal static Transform TransformOf(Object obj)
	{
		GameObject gameObject = obj as GameObject;
		return gameObject != null ? gameObject.transform : ((Component)obj).transform;
	}

	public static void DestroyChildren(this Transform self)
	{
		foreach (Transform child in self)
			Object.Destroy(child.gameObject);
	}

	public static IEnumerator ScaleTo(this Transform self, Vector3 scale, float duration, EaseType easeType = EaseType.Linear)
	{
		return Auto.ScaleTo(self, scale, duration, easeType);
	}

	/// <summary>Sets the scale to the given one and tweens it back to the current scale.</summary>
	public static IEnumerator ScaleFrom(this Transform self, Vector3 scale, float duration, EaseType easeType = EaseType.Linear)
	{
		Vector3 target = self.localScale;
		self.localScale = scale;
		return Auto.ScaleTo(self, target, duration, easeType);
	}

	/// <summary>Tweens the local position (the anchored position of a RectTransform) to the target.</summary>
	public static IEnumerator MoveTo(this Transform self, Vector3 localPosition, float duration)
	{
		RectTransform rect = self as RectTransform;
		Vector3 from = rect != null ? rect.anchoredPosition3D : self.localPosition;
		return Auto.Float(0f, 1f, duration, t =>
		{
			if (rect != null)
				rect.anchoredPosition3D = Auto.Lerp(from, localPosition, t);
			else
				self.localPosition = Auto.Lerp(from, localPosition, t);
		});
	}

	/// <summary>Starts the routine on the component (see StapleExtensions.StartRoutine); StopAllRoutines() stops it.</summary>
	public static Coroutine StartRoutine(this Component self, IEnumerator routine)
	{
		return self.StartRoutine(routine, "");
	}

	public static void StopAllRoutines(this Component self)
	{
		self.StopAllRoutines("");
	}

	public static Vector3 ToVector3(this Vector2 self)
	{
		return new Vector3(self.x, self.y, 0f);
	}

	/// <summary>"#RRGGBB" for rich-text colour tags.</summary>
	public static string ToHex(this Color self)
	{
		return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(self.r), ToByte(self.g), ToByte(self.b));
	}

	static int ToByte(float channel)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
	}

	public static Color MoveTowardsColor(this Color self, Color target, float maxDelta)
	{
		return new Color(Mathf.MoveTowards(self.r, target.r, maxDelta), Mathf.MoveTowards(self.g, target.g, maxDelta),
			Mathf.MoveTowards(self.b, target.b, maxDelta), Mathf.MoveTowards(self.a, target.a, maxDelta));
	}
}
