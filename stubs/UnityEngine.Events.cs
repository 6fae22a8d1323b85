// Stand-in for Unity's events (UnityEngine.Events): a parameterless event with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		List<Action> calls = new List<Action>();

		public void AddListener(Action call)
		{
			calls.Add(call);
		}

		public void RemoveListener(Action call)
		{
			calls.Remove(call);
		}

		public void Invoke()
		{
			foreach (var call in calls.ToArray())
				call();
		}
	}
}
