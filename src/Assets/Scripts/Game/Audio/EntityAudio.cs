/*
 * Plays an entity's ability, pickup, damage, death and voice sounds. Ability and pickup sounds use
 * the entity's own AudioSource, whose pitch some abilities randomize. Death, damage and voice
 * sounds go through AudioSourcePool at the entity's position, so they keep playing after the
 * entity is gone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using Staple;

namespace WandWars
{
	public class EntityAudio : MonoBehaviour
	{
		public AudioMixerGroup Output;

		public AudioClip[] PrimaryAbilitySounds;
		public AudioClip PrimaryAbilityRecoverySound;
		public AudioClip AbilityTwoSound;
		public AudioClip[] DeathSounds;
		public AudioClip ItemPickupSound;
		public AudioClip AbilityThreeSound;
		public AudioClip[] DamagedSounds;

		public AudioClip[] VoiceSounds;
		[Header("Voice")]
		public int CharactersPerClip = 4;
		public float MinVocalRange = 0.7f;
		public float MaxVocalRange = 1.3f;
		[Range(0.1f, 1f)]
		public float IntonationChangeRate = 0.3f;

		/// <summary>
		/// The random seeds set in Awake give each entity its own path through the Perlin noise, so
		/// entities don't share one intonation.
		/// </summary>
		float perlinNoiseX = 0f;
		float perlinNoiseY = 0f;

		public AudioSource Source { get; private set; }

		void Awake()
		{
			Source = gameObject.SetupAudioSource();

			perlinNoiseX = UnityEngine.Random.Range(0f, 10f);
			perlinNoiseY = UnityEngine.Random.Range(0f, 10f);
		}

		public void AbilityOne()
		{
			// The pitch is randomized even when no sound is assigned.
			RandomizePitch();

			if(PrimaryAbilitySounds.Length > 0)
				Source.PlayOneShot(RandomUtility.PickRandom(PrimaryAbilitySounds));
		}

		public void AbilityOneRecovery()
		{
			if (PrimaryAbilityRecoverySound != null)
				Source.PlayOneShot(PrimaryAbilityRecoverySound);
		}

		public void AbilityTwo()
		{
			RandomizePitch();

			if (AbilityTwoSound != null)
				Source.PlayOneShot(AbilityTwoSound);
		}

		public void AbilityThree()
		{
			if (AbilityThreeSound != null)
				Source.PlayOneShot(AbilityThreeSound);
		}

		public void ItemPickup(PowerupLogic powerup)
		{
			if (ItemPickupSound != null)
				Source.PlayOneShot(ItemPickupSound);
		}

		public void Death(GameEntity entity, GameObject killSource)
		{
			// Two sounds play on death: a random character-specific clip, if any is set, and the
			// default death sound at 0.6 volume.
			if (DeathSounds.Length > 0)
				AudioSourcePool.Instance.PlayAtPoint(RandomUtility.PickRandom(DeathSounds), transform.position);

			AudioSourcePool.Instance.PlayAtPoint(Game.GlobalResources.DefaultDeathSound,
				transform.position,
				UnityEngine.Random.Range(0.93f, 1.08f),
				0.6f);
		}

		public void OnDamaged()
		{
			if(DamagedSounds != null && DamagedSounds.Length > 0)
			AudioSourcePool.Instance.PlayAtPoint(RandomUtility.PickRandom(DamagedSounds),
				transform.position,
				UnityEngine.Random.Range(0.93f, 1.08f));
		}

		public void RandomizePitch()
		{
			Source.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		}

		public void PlayRandomVoiceClip(float voiceRangeMultiplier = 1, float volume = 1f)
		{
			if (VoiceSounds.Length <= 0) return;

			// X moves by IntonationChangeRate and wraps at 10, so successive clips move through
			// nearby noise values and intonation changes smoothly. For example, with range 0.7 to
			// 1.3 and noise 0.5, the pitch is 1.0 before the multiplier.
			perlinNoiseX = Mathf.Repeat(perlinNoiseX + IntonationChangeRate, 10f);
			// Get the pitch the clip is going to be played at.
			float pitch = MinVocalRange + (Mathf.PerlinNoise(perlinNoiseX, perlinNoiseY) *
				(MaxVocalRange - MinVocalRange));
			pitch *= voiceRangeMultiplier;

			if(VoiceSounds.Length > 0)
				AudioSourcePool.Instance.PlayAtPoint(RandomUtility.PickRandom(VoiceSounds), transform.position, pitch, volume);
		}

		public Coroutine PlayRandomVoiceSnippet()
		{
			return StartCoroutine(PlayRandomVoiceSnippetAsync());
		}

		IEnumerator PlayRandomVoiceSnippetAsync()
		{
			if (VoiceSounds.Length <= 0) yield break;

			// The integer Random.Range excludes its upper bound, so a snippet is 1 to 3 clips.
			int length = UnityEngine.Random.Range(1, 4);
			for (int i = 0; i < length; i++)
			{
				// Get the pitch the clip is going to be played at.
				float pitch = UnityEngine.Random.Range(MaxVocalRange, MaxVocalRange * 1.1f);
				AudioSourcePool.Instance.PlayAtPoint(RandomUtility.PickRandom(VoiceSounds), transform.position, pitch);
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.25f));
			}
		}
	}
}
