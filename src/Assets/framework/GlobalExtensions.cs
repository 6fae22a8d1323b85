using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using InControl;
using Staple;
using WandWars;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class GlobalExtensions
{
	public static void ExecuteAfter(this MonoBehaviour self, float seconds, Action action) { throw new NotImplementedException(); }
	public static void ExecuteAfter(this MonoBehaviour self, float seconds, int clockId, Action action) { throw new NotImplementedException(); }
	public static T InstantiateAndParent<T>(this Component self, T prefab, Vector3 localPosition = default(Vector3)) where T : Object { throw new NotImplementedException(); }
	public static void DestroyChildren(this Transform self) { throw new NotImplementedException(); }
	public static IEnumerator ScaleTo(this Transform self, Vector3 scale, float duration, EaseType easeType = default) { throw new NotImplementedException(); }
	public static IEnumerator ScaleFrom(this Transform self, Vector3 scale, float duration, EaseType easeType = default) { throw new NotImplementedException(); }
	public static IEnumerator MoveTo(this Transform self, Vector3 localPosition, float duration) { throw new NotImplementedException(); }
	public static Coroutine StartRoutine(this Component self, IEnumerator routine) { throw new NotImplementedException(); }
	public static void StopAllRoutines(this Component self) { throw new NotImplementedException(); }
	public static Vector3 ToVector3(this Vector2 self) { throw new NotImplementedException(); }
	public static string ToHex(this Color self) { throw new NotImplementedException(); }
	public static Color MoveTowardsColor(this Color self, Color target, float maxDelta) { throw new NotImplementedException(); }
}
