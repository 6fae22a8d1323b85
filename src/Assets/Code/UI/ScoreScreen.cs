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

namespace WandWars
{
	public class ScoreScreen : MonoBehaviour
	{
		public Component Progress;
		public void ClearMenuOptions() { throw new NotImplementedException(); }
		public void AddMenuOption(string label, Action action, bool flag = false) { throw new NotImplementedException(); }
		public void EnterStageSelection() { throw new NotImplementedException(); }
		public Coroutine Show(MatchBase match) { throw new NotImplementedException(); }
	}

}
