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
	public static class InputDeviceExtensions
	{
		public static void SetDeviceColor(this InputDevice self, Color color) { throw new NotImplementedException(); }
		public static void SetDeviceColor(this InputDevice self, Character character) { throw new NotImplementedException(); }
		public static void SetDeviceColor(this InputDevice self, Player player) { throw new NotImplementedException(); }
		public static void SetDefaultDeviceColor(this InputDevice self) { throw new NotImplementedException(); }
	}

}
