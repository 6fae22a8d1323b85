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
	public class PlayerInput : MonoBehaviour
	{
		public static bool Enabled { get; set; }
		public static Color IdleLighBarColor { get; set; }
		public static PlayerActions GetActionsForDevice(InputDevice device) { throw new NotImplementedException(); }
		public static void SetAllDevicesColor(Color color) { throw new NotImplementedException(); }
		public void Setup(InputDevice device) { throw new NotImplementedException(); }
	}

}
