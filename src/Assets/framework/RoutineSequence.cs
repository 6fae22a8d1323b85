using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Staple
{
	/// <summary>Handle of a running routine (PlayerScoreDisplay keeps one; nothing reads it).</summary>
	public class Routine
	{
	}

	/// <summary>Runs routines one after another on an owner behaviour.</summary>
	public class RoutineSequence
	{
		readonly MonoBehaviour owner;
		readonly List<IEnumerator> routines;
		Coroutine coroutine;

		public RoutineSequence(MonoBehaviour owner, params IEnumerator[] routines)
		{
			this.owner = owner;
			this.routines = new List<IEnumerator>(routines);
		}

		/// <summary>Appends an action, run with the owner when the sequence reaches it.</summary>
		public void Add(Action<MonoBehaviour> action)
		{
			routines.Add(Call(action));
		}

		public void Start()
		{
			coroutine = owner.StartCoroutine(Run());
		}

		public void Stop()
		{
			if (coroutine != null)
				owner.StopCoroutine(coroutine);
		}

		IEnumerator Call(Action<MonoBehaviour> action)
		{
			action(owner);
			yield break;
		}

		// Steps each routine itself, so stopping the sequence stops the routine in progress too.
		IEnumerator Run()
		{
			for (int i = 0; i < routines.Count; i++)
			{
				while (routines[i].MoveNext())
					yield return routines[i].Current;
			}
		}
	}
}
