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
	public class SimpleCarousel : MonoBehaviour
	{
		public Text Label;
		public List<SimpleCarousel.ListItem> Items;
		public Func<object> ValueBindingGetter;
		public Action<object> ValueBindingSetter;
		public UnityEvent OnValueChanged;
		public bool Enabled;
		public class ListItem
		{
			public string Label;
			public object Value;
		}
	}

}
