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

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
	}

}

namespace WandWars
{
	public class GameRenderer : SingletonBehaviour<GameRenderer>
	{
		public void OnSceneChanged() { throw new NotImplementedException(); }
		public void UpdateScreenSize() { throw new NotImplementedException(); }
		public void UpdateGameScreenScaling() { throw new NotImplementedException(); }
	}

	public class SpriteBlurTrail : MonoBehaviour
	{
		public bool Enabled { get; set; }
	}

	public class CustomVignette : MonoBehaviour
	{
		public float chromaticAberration;
		public float intensity;
		public void SetMaxAbberationAndIntensity(float aberration, float intensity) { throw new NotImplementedException(); }
	}

	public class ImageUVAnimator : MonoBehaviour
	{
	}

}
