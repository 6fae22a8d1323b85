/*
 * Plays a configured clip through the shared AudioSourcePool. It can play when enabled, right away
 * or after PlayDelay on the given clock. Callers can also pass another position or clip, and the
 * other settings stay the same.
 */
using UnityEngine;
using UnityEngine.Audio;
using Staple;

namespace WandWars
{
	public class AudioSourcePoolPlayer : MonoBehaviour
	{
		public AudioClip Sound;
		public float Volume = 1f;
		public float Pitch = 1f;
		public bool RandomizePitch;
		public bool PlayOnEnable;
		[Range(0f, 1f)]
		public float SpatialBlend = 1f;
		public float PlayDelay = 0f;
		public int ClockID = 0;
		public AudioMixerGroup MixerGroup;

		void OnEnable()
		{
			if (PlayOnEnable)
			{
				if (PlayDelay > 0f)
				{
					// With a delay, playback is scheduled through ExecuteAfter on ClockID.
					this.ExecuteAfter(PlayDelay, ClockID, Play);
				}
				else
				{
					Play();
				}
			}
		}

		public void Play()
		{
			Play(transform.position);
		}

		public void Play(Vector3 position)
		{
			AudioSourcePool.Instance.PlayAtPoint(Sound, position, Pitch, Volume, RandomizePitch, MixerGroup, SpatialBlend);
		}

		public void Play(AudioClip clip)
		{
			AudioSourcePool.Instance.PlayAtPoint(clip, transform.position, Pitch, Volume, RandomizePitch, MixerGroup, SpatialBlend);
		}
	}
}
