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
	public class GameSettings
	{
		public bool ControllerVibration;
		public bool DisableXP;
		public float GameVolume;
		public float MusicVolume;
		public bool FullScreen;
		public VideoScalingMode ScalingMode;
		public float ScreenShakeAmount;
		public void Save() { throw new NotImplementedException(); }
	}

}
