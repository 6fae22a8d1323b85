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

namespace Staple
{
	public class SimpleAnimation : MonoBehaviour
	{
		public SpriteRenderer SpriteRenderer;
		public event Action AnimationComplete;
	}

	public class SpriteAnimator
	{
		public SpriteAnimationClip CurrentClip { get; set; }
		public int ClockID { get; set; }
		public void Play(string clipId) { throw new NotImplementedException(); }
	}

	public class SpriteAnimationClip
	{
		public string ID;
		public float Length { get; set; }
	}

}
