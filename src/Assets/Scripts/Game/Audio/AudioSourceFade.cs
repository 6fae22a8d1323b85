/*
 * Fades an attached AudioSource in when the object is enabled and out on request. Enabled
 * instances register in a shared static list, so a scene transition can fade the ones flagged for
 * it. A fading-out object is detached and kept across scene loads until its fade ends, then
 * destroyed.
 */
using Staple;
using System.Collections;
using UnityEngine;

namespace WandWars
{
	public class AudioSourceFade : MonoBehaviour
	{
		public float FadeInDuration = 1.5f;
		public float FadeOutDuration = 4f;

		public bool RandomStartTime = true;
		public bool FadeOnSceneTransition = false;

		bool fadingOut = false;

		void OnEnable()
		{
			AudioManager.AudioSourceFades.Add(this);

			var audioSource = GetComponent<AudioSource>();

			// The clip must be assigned when RandomStartTime is set, since its length picks the
			// start offset.
			if (RandomStartTime)
				audioSource.time = audioSource.clip.length * Random.value;
			StartCoroutine(Auto.Float(0f, audioSource.volume, FadeInDuration, val => audioSource.volume = val));
		}

		void OnDisable()
		{
			AudioManager.AudioSourceFades.Remove(this);
		}

		public void FadeOut()
		{
			if (fadingOut) return;

			// Stops any running fade-in first, so both fades never write the volume at once.
			StopAllCoroutines();
			StartCoroutine(FadeOutAsync());
		}

		IEnumerator FadeOutAsync()
		{
			fadingOut = true;

			transform.SetParent(null);
			DontDestroyOnLoad(gameObject);

			var audioSource = GetComponent<AudioSource>();
			yield return StartCoroutine(Auto.Float(audioSource.volume, 0f, FadeOutDuration, val => audioSource.volume = val));

			Destroy(gameObject);
		}
	}
}
