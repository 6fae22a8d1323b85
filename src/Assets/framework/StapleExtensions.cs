/*
 * Extension helpers for Unity components: colour, rotation and particle helpers, delayed destroy,
 * and keyed routines. StartRoutine files each routine under its (component, key) pair in a static
 * table and runs it through Track, which drops it when it ends. AnyRoutinesRunning reads that
 * table, and StopAllRoutines stops and forgets a whole key. Every coroutine runs on the behaviour
 * that Runner picks for the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Staple
{
	public static class StapleExtensions
	{
		// Keyed routines: per component and key, the routines still running and their handles.
		static readonly Dictionary<(Component, string), Dictionary<IEnumerator, Coroutine>> keyedRoutines =
			new Dictionary<(Component, string), Dictionary<IEnumerator, Coroutine>>();

		/// <summary>Rotation about Z pointing along the direction.</summary>
		public static Quaternion ToZQuaternion(this Vector2 self)
		{
			// Atan2 gives radians measured from +x, turned into degrees; for example (0, 1) gives
			// 90 and (-1, 0) gives 180.
			return Quaternion.Euler(0f, 0f, MathF.Atan2(self.y, self.x) * 180f / MathF.PI);
		}

		public static Color Alpha(this Color self, float alpha)
		{
			// Color is a struct, so self is a copy and the caller's colour is left unchanged.
			self.a = alpha;
			return self;
		}

		public static Color Clear(this Color self)
		{
			return self.Alpha(0f);
		}

		public static T GetOrAddComponent<T>(this Component self) where T : Component
		{
			T component = self.GetComponent<T>();
			return component != null ? component : self.gameObject.AddComponent<T>();
		}

		public static void DestroyAfter(this Component self, float seconds)
		{
			// The coroutine belongs to the runner, so if the runner's object is deactivated or the
			// runner is destroyed first, the destroy never happens.
			Runner(self).StartCoroutine(DestroyAfter(self.gameObject, seconds));
		}

		static IEnumerator DestroyAfter(GameObject gameObject, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Object.Destroy(gameObject);
		}

		public static void EnableEmission(this ParticleSystem self, bool enabled)
		{
			// The emission module is a struct, but it writes through to its particle system, so
			// setting enabled on this local copy takes effect.
			var emission = self.emission;
			emission.enabled = enabled;
		}

		/// <summary>Instantiates the effect prefab, under parent (at its local position) when given.</summary>
		public static GameObject Spawn(this GameObject self, Transform parent = null)
		{
			GameObject clone = Object.Instantiate(self);
			if (parent != null)
				clone.transform.SetParent(parent, false);
			return clone;
		}

		public static bool AnyRoutinesRunning(this Component self, string key)
		{
			Dictionary<IEnumerator, Coroutine> running;
			// False when the pair was never used, has been stopped, or all of its routines have
			// finished.
			return keyedRoutines.TryGetValue((self, key), out running) && running.Count > 0;
		}

		public static Coroutine StartRoutine(this Component self, IEnumerator routine, string key)
		{
			Dictionary<IEnumerator, Coroutine> running;
			if (!keyedRoutines.TryGetValue((self, key), out running))
				keyedRoutines[(self, key)] = running = new Dictionary<IEnumerator, Coroutine>();

			// The entry goes in before the routine starts, because StartCoroutine runs it up to
			// its first yield at once. A routine that ends without yielding is removed by Track
			// during that call, and the ContainsKey check keeps it from being added back with its
			// handle.
			running[routine] = null;
			Coroutine handle = Runner(self).StartCoroutine(Track(routine, running));
			if (running.ContainsKey(routine))
				running[routine] = handle;
			return handle;
		}

		public static Coroutine StartRoutine(this Component self, string key, IEnumerator routine)
		{
			return self.StartRoutine(routine, key);
		}

		public static void StopAllRoutines(this Component self, string key)
		{
			Dictionary<IEnumerator, Coroutine> running;
			// The entry is removed first because the stopped routines never reach Track's Remove,
			// so nothing stays behind in the table.
			if (!keyedRoutines.Remove((self, key), out running))
				return;
			MonoBehaviour runner = Runner(self);
			foreach (Coroutine handle in running.Values)
				runner.StopCoroutine(handle);
		}

		// Steps the routine itself (so stopping the handle stops it) and forgets it once it ends.
		static IEnumerator Track(IEnumerator routine, Dictionary<IEnumerator, Coroutine> running)
		{
			while (routine.MoveNext())
				yield return routine.Current;
			running.Remove(routine);
		}

		/// <summary>The behaviour that runs a component's routines: itself, another behaviour of its object, or an added RoutineHelper.</summary>
		internal static MonoBehaviour Runner(Component component)
		{
			MonoBehaviour runner = component as MonoBehaviour;
			if (runner == null)
				runner = component.GetComponent<MonoBehaviour>();
			if (runner == null)
				runner = component.gameObject.AddComponent<RoutineHelper>();
			return runner;
		}
	}
}
