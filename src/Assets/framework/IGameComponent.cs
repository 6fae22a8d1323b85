using UnityEngine;

namespace Staple
{
	/// <summary>A global service notified by the GameStateMachine as states and scenes change.</summary>
	public interface IGameComponent
	{
		GameObject gameObject { get; }
		void OnStart();
		void OnGameStateChanged(GameState state);
		void OnBeforeSceneChanged();
		void OnSceneChanged();
		void OnNextStateTransitionStarted(GameState state);
	}
}
