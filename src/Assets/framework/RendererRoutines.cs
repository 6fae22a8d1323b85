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

namespace Staple.Effects
{
	public static class RendererRoutines
	{
		public static IEnumerator BlinkColorRoutine(CanvasRenderer renderer, float blinkTime, Color from, Color to, float duration) { throw new NotImplementedException(); }
		public static IEnumerator BlinkColorRoutine(Graphic graphic, string colorProperty, float blinkTime, Color from, Color to, float duration) { throw new NotImplementedException(); }
	}

}
