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
	public class SkipInstructions : MonoBehaviour
	{
		public UIDeviceButton DeviceButton;
		public void Show() { throw new NotImplementedException(); }
		public void Hide() { throw new NotImplementedException(); }
		public void PressButton() { throw new NotImplementedException(); }
	}

}
