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

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public bool GetFloat(string name, out float value) { throw new NotImplementedException(); }
		public bool SetFloat(string name, float value) { throw new NotImplementedException(); }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}

}
