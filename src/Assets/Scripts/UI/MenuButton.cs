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
	public class MenuButton : MonoBehaviour
	{
		public static bool DisableNextEnterSound;
		public Text ButtonText;
		public UnityEvent OnSelect;
		public UnityEvent OnEnter;
		public object Value;
		public Color BlinkColor;
		public void Highlight() { throw new NotImplementedException(); }
		public void Select() { throw new NotImplementedException(); }
		public void Enter() { throw new NotImplementedException(); }
	}

}
