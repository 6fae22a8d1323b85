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
