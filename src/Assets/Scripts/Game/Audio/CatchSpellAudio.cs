/*
 * Plays sound for a CatchSpell's catch and launch events. Each sound's pitch and volume scale with
 * how long the ball was held. Handlers are attached on enable and removed on disable, so a
 * disabled component plays nothing.
 */
using UnityEngine;
using UnityEngine.Audio;
using Staple;

namespace WandWars
{
	[RequireComponent(typeof(CatchSpell))]
	public class CatchSpellAudio : MonoBehaviour
	{
		public AudioMixerGroup Output;

		public AudioClip BaseCatchSound;
		public AudioClip FadedCatchSound;
		public AudioClip Launch;
		public AudioClip LongCatchExtraBoom;

		CatchSpell catchSpell;
		AudioSource audioSource;

		void Awake()
		{
			catchSpell = GetComponent<CatchSpell>();

			audioSource = gameObject.SetupAudioSource(Output);
		}

		void OnEnable()
		{
			catchSpell.CaughtBall += catchSpell_CaughtBall;
			catchSpell.Launched += catchSpell_Launched;
		}

		void OnDisable()
		{
			catchSpell.CaughtBall -= catchSpell_CaughtBall;
			catchSpell.Launched -= catchSpell_Launched;
		}

		void catchSpell_Launched(CatchSpell.BallInfo ballInfo)
		{
			// Maps LaunchDelay 0.35 to 0 and 3.0 to 1. For example, 1.675 gives 0.5, then pitch
			// 1.6 plus or minus 0.1, and volume min(1, 1.2) = 1.
			float pitchPerc = (ballInfo.LaunchDelay - 0.35f) / 2.65f;

			// Since a base pitch is 1f, the range of of pitches is 1.2f - 2f.
			ballInfo.Ball.Audio.pitch = 1.2f + (pitchPerc * 0.8f) + UnityEngine.Random.Range(-0.1f, 0.1f);
			ballInfo.Ball.Audio.volume = Mathf.Min(1f, 0.7f + pitchPerc);
			ballInfo.Ball.Audio.PlayOneShot(Launch);
		}

		void catchSpell_CaughtBall(CatchSpell.BallInfo ballInfo)
		{
			float pitchPerc = (ballInfo.LaunchDelay - 0.35f) / 2.65f;

			if (ballInfo.VelocityMagnitude > CatchSpell.RippleThreshold)
			{
				audioSource.PlayOneShot(LongCatchExtraBoom, Mathf.Min(0.8f, 0.3f + pitchPerc));
			}

			// Short holds of pitchPerc 0.25 or less get full volume. From 0.5 upward the volume is
			// 0.2 or less, so the base sound is skipped.
			float baseCatchSoundVolume = 0.7f - pitchPerc;
			if (pitchPerc <= 0.25f)
				baseCatchSoundVolume = 1f;

			if(baseCatchSoundVolume > 0.2f)
			AudioSourcePool.Instance.PlayAtPoint(BaseCatchSound, transform.position, volume: baseCatchSoundVolume, randomizePitch: true);

			// For example, pitchPerc 0.5 plays the faded sound at pitch 1.125 and volume 0.7.
			if (pitchPerc > 0.1f)
				AudioSourcePool.Instance.PlayAtPoint(FadedCatchSound,
					transform.position,
					1f + ((pitchPerc - 0.25f) * 0.5f),
					Mathf.Min(1f, pitchPerc + 0.2f));
		}

		void RandomizePitch()
		{
			audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		}
	}
}
