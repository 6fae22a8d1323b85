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
	public abstract class GameState
	{
		public GameState(string sceneToLoad, bool flag = false) { }
		public string SceneToLoad { get; set; }
		public GameState NextState { get; set; }
		public ITransition Transition { get; set; }
		public bool Quit { get; set; }
		public virtual void Start() { throw new NotImplementedException(); }
		public virtual void End() { throw new NotImplementedException(); }
		public virtual IEnumerator Run() { throw new NotImplementedException(); }
		protected static void Destroy(Object obj) { throw new NotImplementedException(); }
	}

}
