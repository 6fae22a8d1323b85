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

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		public void AddListener(Action call) { throw new NotImplementedException(); }
		public void RemoveListener(Action call) { throw new NotImplementedException(); }
		public void Invoke() { throw new NotImplementedException(); }
	}

}
