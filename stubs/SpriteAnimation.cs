// Stand-in for the game's sprite animation (SpriteAnimator and its clips, the one-shot SimpleAnimation): no frames are drawn,
// only the clip state and timing its callers read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Staple
{
	/// <summary>One-shot effect animation: raises AnimationComplete once, Duration seconds after it starts.</summary>
	public class SimpleAnimation : MonoBehaviour
	{
		public SpriteRenderer SpriteRenderer;
		public float Duration = 0.3f;
		public event Action AnimationComplete;

		float time;

		void Update()
		{
			if (time >= Duration)
				return;
			time += Time.deltaTime;
			if (time >= Duration && AnimationComplete != null)
				AnimationComplete();
		}
	}

	public class SpriteAnimator
	{
		public List<SpriteAnimationClip> Clips = new List<SpriteAnimationClip>();
		public int ClockID;

		public SpriteAnimationClip CurrentClip { get; private set; }

		public void Play(string clipId)
		{
			CurrentClip = Clips.Find(clip => clip.ID == clipId);
		}
	}

	public class SpriteAnimationClip
	{
		public string ID;
		public float Length;
	}
}
