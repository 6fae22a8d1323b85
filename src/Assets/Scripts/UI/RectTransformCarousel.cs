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
	public class RectTransformCarousel : MonoBehaviour
	{
		public MenuButton StartingItem;
		public List<MenuButton> Buttons { get; set; }
		public int CurrentItemIndex { get; set; }
		public MenuButton CurrentItem { get; set; }
		public MenuButton PreviousItem { get; set; }
		public UIArrow ArrowLeft;
		public UIArrow ArrowRight;
		public event Action<string> ValueChanged;
		public void Clear() { throw new NotImplementedException(); }
		public void Add(MenuButton item) { throw new NotImplementedException(); }
		public void SetItemInstantly(MenuButton item) { throw new NotImplementedException(); }
		public void Deselect() { throw new NotImplementedException(); }
	}

}
