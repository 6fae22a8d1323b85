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

public static class Auto
{
	public static IEnumerator Float(float from, float to, float duration, Action<float> setter, EaseType easeType = default) { throw new NotImplementedException(); }
	public static IEnumerator Vector2(Vector2 from, Vector2 to, float duration, Action<Vector2> setter, EaseType easeType = default) { throw new NotImplementedException(); }
	public static IEnumerator ScaleTo(Transform transform, Vector3 scale, float duration, EaseType easeType = default) { throw new NotImplementedException(); }
	public static Color Wave(float period, Color from, Color to) { throw new NotImplementedException(); }
}
