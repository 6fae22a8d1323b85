using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Staple;

namespace WandWars
{
	/// <summary>
	/// Keeps inactive AudioSources for one-shot sounds. It grows by one source whenever all are
	/// busy.
	/// </summary>
	public class AudioSourcePool : SingletonBehaviour<AudioSourcePool>, IGameComponent
	{
		public int PoolSize = 30;

		Queue<AudioSource> available = new Queue<AudioSource>();
		List<AudioSource> inUse = new List<AudioSource>();

		GameObject containerObject;

		protected override void Awake()
		{
			base.Awake();

			Game.IGameComponents.Add(this);
		}

		AudioSource AddAudioSource()
		{
			var obj = new GameObject("audio_source");
			obj.transform.SetParent(containerObject.transform);

			var audioSource = obj.SetupAudioSource();
			available.Enqueue(audioSource);

			obj.SetActive(false);
			return audioSource;
		}

		void Update()
		{
			for (int i = 0; i < inUse.Count; i++)
			{
				var source = inUse[i];
				// Sources are returned to the pool the frame after they stop playing.
				if (!source.isPlaying)
				{
					available.Enqueue(source);
					inUse.Remove(source);
					source.gameObject.SetActive(false);

					// Remove shifts later items down, so the index steps back to avoid skipping
					// the next source.
					i--;
				}
			}
		}

		/// <param name="pitch">The AudioClip will be played at the given pitch.</param>
		/// <param name="volume">The AudioClip will be played back scaled by the given volume multiplier.</param>
		/// <param name="randomizePitch">If true, the pitch of the audioclip will be tweaked.</param>
		/// <param name="mixerGroup">The AudioClip will be played through this mixer channel.</param>
		/// <param name="spatialBlend">How much the audio source is impacted by 3D spatial calculations, if any at all.</param>
		public void PlayAtPoint(
			AudioClip clip,
			Vector3 position,
			float pitch = 1f,
			float volume = 1f,
			bool randomizePitch = false,
			AudioMixerGroup mixerGroup = null,
			float spatialBlend = 1f)
		{
			if (clip == null) return;
			// Every pooled sound is flattened onto z = 0.
			position.z = 0f;

			AudioSource source = null;
			if (available.Count > 0)
			{
				source = available.Dequeue();
			}
			else
			{
				source = AddAudioSource();
				// The queue was empty, so this dequeues the source that was just added.
				available.Dequeue();
			}

			source.gameObject.SetActive(true);
			source.transform.position = position;
			source.outputAudioMixerGroup = mixerGroup ?? AudioManager.Instance.DefaultMixerGroup;
			source.spatialBlend = spatialBlend;

			if (randomizePitch)
			{
				// This overrides the pitch argument.
				source.pitch = UnityEngine.Random.Range(0.95f, 1.07f);
			}
			else
			{
				source.pitch = pitch;
			}

			// PlayOneShot keeps isPlaying true until the clip ends, which is how Update knows when
			// to reclaim the source.
			source.PlayOneShot(clip, volume);
			inUse.Add(source);
		}

		public void OnStart()
		{
			containerObject = new GameObject("audio_source_pool");
			containerObject.transform.SetParent(AudioManager.Instance.transform);

			// Prewarms PoolSize sources. Later demand grows the pool past this size.
			for (int i = 0; i < PoolSize; i++)
			{
				AddAudioSource();
			}
		}

		public void OnGameStateChanged(Staple.GameState state)
		{
		}

		public void OnBeforeSceneChanged()
		{
			// Stopped sources are reclaimed by Update on the next frame.
			foreach (var source in inUse)
			{
				source.Stop();
			}
		}

		public void OnSceneChanged()
		{
		}

		public virtual void OnNextStateTransitionStarted(Staple.GameState state)
		{
		}

		GameObject IGameComponent.gameObject { get { return gameObject; } }
	}
}
