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

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; }
		public Material material { get; set; }
		public CanvasRenderer canvasRenderer { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public void SetNativeSize() { throw new NotImplementedException(); }
	}

	public class Text : Graphic
	{
		public string text { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; }
	}

}
