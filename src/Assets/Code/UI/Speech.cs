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
	public class Speech
	{
		public UIDeviceButton Button;
		public PlayerAction Action;
		public Coroutine Say(string text) { throw new NotImplementedException(); }
		public Coroutine SayAndWait(string text) { throw new NotImplementedException(); }
		public Coroutine SayAndWaitForButton(string text) { throw new NotImplementedException(); }
	}

}
