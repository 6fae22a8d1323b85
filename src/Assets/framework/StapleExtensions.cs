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

namespace Staple
{
	public static class StapleExtensions
	{
		public static Quaternion ToZQuaternion(this Vector2 self) { throw new NotImplementedException(); }
		public static Color Alpha(this Color self, float alpha) { throw new NotImplementedException(); }
		public static Color Clear(this Color self) { throw new NotImplementedException(); }
		public static T GetOrAddComponent<T>(this Component self) where T : Component { throw new NotImplementedException(); }
		public static void DestroyAfter(this Component self, float seconds) { throw new NotImplementedException(); }
		public static void EnableEmission(this ParticleSystem self, bool enabled) { throw new NotImplementedException(); }
		public static GameObject Spawn(this GameObject self, Transform parent = null) { throw new NotImplementedException(); }
		public static bool AnyRoutinesRunning(this Component self, string key) { throw new NotImplementedException(); }
		public static Coroutine StartRoutine(this Component self, IEnumerator routine, string key) { throw new NotImplementedException(); }
		public static Coroutine StartRoutine(this Component self, string key, IEnumerator routine) { throw new NotImplementedException(); }
		public static void StopAllRoutines(this Component self, string key) { throw new NotImplementedException(); }
	}

}
