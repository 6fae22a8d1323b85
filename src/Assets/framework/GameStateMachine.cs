/*
 * Runs game states one after another on a host behaviour's coroutines. For each state it plays the
 * transition in, loads the scene, starts the state and plays the transition out without waiting
 * for it. It then drives Run until it finishes or Quit is set, ends the state and follows
 * NextState until that is null. Components are told of each step in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Staple
{
	public class GameStateMachine
	{
		readonly MonoBehaviour host;
		readonly List<IGameComponent> components;
		Coroutine routine;
		Coroutine runRoutine;
		GameState running;

		public GameStateMachine(MonoBehaviour host, List<IGameComponent> components)
		{
			this.host = host;
			this.components = components;
		}

		public GameState CurrentState { get; private set; }

		/// <summary>Raised just before a state's Start().</summary>
		public event Action<GameState> StateStarting;

		/// <summary>Leaves the running state (if any) and runs the given one, then its NextState chain.</summary>
		public void Start(GameState state)
		{
			if (routine != null)
				host.StopCoroutine(routine);
			if (runRoutine != null)
				host.StopCoroutine(runRoutine);
			// Ends an interrupted state here, because its RunStates loop was stopped before
			// reaching End.
			if (running != null)
				running.End();
			running = null;
			routine = host.StartCoroutine(RunStates(state));
		}

		IEnumerator RunStates(GameState state)
		{
			for (; state != null; state = state.NextState)
			{
				components.ForEach(c => c.OnNextStateTransitionStarted(state));
				if (state.Transition != null)
					yield return host.StartCoroutine(state.Transition.In());

				components.ForEach(c => c.OnBeforeSceneChanged());
				SceneLoader.Load(state.SceneToLoad);
				CurrentState = state;
				components.ForEach(c => c.OnSceneChanged());

				if (StateStarting != null)
					StateStarting(state);
				state.Start();
				// running marks the state that Start must end if a new state interrupts it.
				running = state;
				components.ForEach(c => c.OnGameStateChanged(state));
				if (state.Transition != null)
					host.StartCoroutine(state.Transition.Out());

				bool ended = false;
				runRoutine = host.StartCoroutine(Then(state.Run(), () => ended = true));
				// Quit is checked each frame, so a state whose Run never finishes can still leave.
				while (!state.Quit && !ended)
					yield return null;
				host.StopCoroutine(runRoutine);

				running = null;
				state.End();
			}
		}

		static IEnumerator Then(IEnumerator routine, Action done)
		{
			yield return routine;
			done();
		}
	}
}
