/*
 * Runs music and mixer volume. One looping coroutine keeps the menu track going in the lobby, and
 * another moves through a shuffled playlist or a level's own track during a match. State
 * transitions fade the music out and set a flag, and track switches wait on that flag before
 * fading the new clip in. The AudioListener is its own object that survives loads and is moved
 * onto each new scene's camera. A helper extension gives every created AudioSource the same base
 * settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Staple;
using System.Collections;
using UnityEngine.Audio;

namespace WandWars
{
	[RequireComponent(typeof(AudioSource))]
	public class AudioManager : SingletonBehaviour<AudioManager>, IGameComponent, ILevelStartHandler
	{
		public float TrackFadeOutTime = 2f;
		public float TransitionWaitTime = 2f;
		public float TrackFadeInTime = 0.5f;

		public float LobbyFadeInWaitTime = 1f;
		public float NextSongDelay = 7f;

		public AudioClip MenuTrack;
		public AudioClip[] GameTracks;

		public AudioMixerGroup DefaultMixerGroup;
		public AudioMixerGroup GameMixerGroup;
		public AudioMixerGroup MusicMixerGroup;
		public AudioMixerGroup VoiceMixerGroup;
		public AudioMixerGroup UIMixerGroup;

		public AnimationCurve VolumeChangeCurve;

		private AudioSource source;
		private Transform audioListener;

		/// <summary>
		/// Mixer levels read in Awake. They act as the top of the range that SetVolume maps
		/// settings onto.
		/// </summary>
		private float maxGameVolume;
		private float maxMusicVolume;

		/// <summary>
		/// Playback position saved when leaving the lobby and restored when the menu track resumes.
		/// </summary>
		private float savedMenuTrackTime;
		private Coroutine currentLoop;

		private int trackIndex;

		/// <summary>
		/// Filled and emptied by AudioSourceFade on enable and disable. On a state transition, the
		/// flagged entries are faded out.
		/// </summary>
		public static List<AudioSourceFade> AudioSourceFades = new List<AudioSourceFade>();

		public AudioSource Source { get { return source; } }

		protected override void Awake()
		{
			base.Awake();

			Game.IGameComponents.Add(this);

			source = GetComponent<AudioSource>();
			// Looping is off so the loop coroutines see the track end and choose the next one. The
			// zero volume lets the first switch fade in.
			source.loop = false;
			source.volume = 0f;
			source.ignoreListenerPause = true;

			// The listener is detached before each scene change and moved onto the new camera
			// after it, so it isn't destroyed along with the old camera.
			var audioListenerObj = new GameObject("audio_listener");
			DontDestroyOnLoad(audioListenerObj);
			audioListenerObj.AddComponent<AudioListener>();
			audioListener = audioListenerObj.transform;

			GameMixerGroup.audioMixer.GetFloat("game_volume", out maxGameVolume);
			GameMixerGroup.audioMixer.GetFloat("music_volume", out maxMusicVolume);

			Level.AddStartHandler(this);
		}

		IEnumerator LobbyLoop()
		{
			while (true)
			{
				// Restart the menu track in case it stopped.
				if (!source.isPlaying && source.clip != null)
				{
					var gameState = Game.GameStateMachine.CurrentState;
					if (gameState is GameLobby)
					{
						source.clip = MenuTrack;
						source.time = 0;
						source.Play();
					}
				}

				yield return null;
			}
		}

		IEnumerator GameLoop()
		{
			while (true)
			{
				// Start another track in case the current one stopped.
				if (!source.isPlaying && source.clip != null)
				{
					// The next choice is made after the delay, so it uses the state at that time
					// and not at the moment the track ended.
					yield return new WaitForSeconds(NextSongDelay);

					// If the level being played has a set track, play that, otherwise select next track from playlist.
					Level level = Staple.Scene.CurrentScene.gameObject.GetComponent<Level>();
					if (level != null && !level.NoMusic && level.Track != null)
					{
						source.clip = level.Track;
						source.Play();
					}
					else
					{
						var match = Game.State as MatchBase;
						if (match != null && match.MatchState == MatchState.InProgress)
						{
							source.clip = GetNextTrack();
							source.Play();
						}
						else
						{
							// Clearing the clip stops this loop from trying again until another
							// switch sets a clip.
							source.clip = null;
						}
					}
				}

				yield return null;
			}
		}

		private AudioClip GetNextTrack()
		{
			// trackIndex starts at 0, so the first call returns entry 1. With 3 tracks, index 2
			// wraps to 0.
			trackIndex = (trackIndex + 1) % GameTracks.Length;
			return GameTracks[trackIndex];
		}

		public void OnStart()
		{
			UpdateVolume();
			// The playlist is shuffled once per run, and GetNextTrack then steps through it in
			// order.
			GameTracks = RandomUtility.Shuffle(GameTracks);
		}

		public void OnGameStateChanged(Staple.GameState state)
		{
		}

		public void OnBeforeSceneChanged()
		{
			audioListener.SetParent(null);
		}

		public void OnLevelStart()
		{
			var match = Game.State as MatchBase;
			// Only the first round starts music and the game loop, so the track carries on between
			// later rounds.
			if (match != null && match.RoundNumber <= 1)
			{
				Level level = Staple.Scene.CurrentScene.gameObject.GetComponent<Level>();
				if (level != null)
				{
					if (!level.NoMusic && level.Track != null)
					{
						this.StartRoutine(SmoothlySwitchTracks(level.Track), "music_transition");
					}
					else if (!level.NoMusic)
					{
						this.StartRoutine(SmoothlySwitchTracks(GetNextTrack()), "music_transition");
					}
				}

				currentLoop = StartCoroutine(GameLoop());
			}
		}

		public void OnSceneChanged()
		{
			// Stops the previous scene's loop so the lobby and game loops never both drive the
			// source.
			if (currentLoop != null) StopCoroutine(currentLoop);

			audioListener.SetParent(Staple.SceneLoader.CurrentScene.Camera.transform);
			// Places the listener 5 units along the camera's local z axis.
			audioListener.localPosition = new Vector3(0f, 0f, 5f);

			// Cancels a pending switch so it can't override this scene's choice after its fade-out
			// wait.
			this.StopAllRoutines("music_transition");
			if (Game.GameStateMachine.CurrentState is GameLobby)
			{
				this.StartRoutine(SmoothlySwitchTracks(MenuTrack), "music_transition");
				currentLoop = StartCoroutine(LobbyLoop());
			}
			else
			{
				// Outside the lobby the clip is cleared. The game loop stays idle until
				// OnLevelStart picks a track.
				this.StartRoutine(SmoothlySwitchTracks(null), "music_transition");
			}
		}

		public virtual void OnNextStateTransitionStarted(Staple.GameState state)
		{
			for (int i = 0; i < AudioSourceFades.Count; i++)
			{
				var sourceFade = AudioSourceFades[i];
				if (sourceFade.FadeOnSceneTransition)
				{
					sourceFade.FadeOut();
				}
			}

			if (Game.GameStateMachine.CurrentState is GameLobby)
			{
				// Saves the position before the fade so the menu track can resume from here on
				// return.
				savedMenuTrackTime = source.time;
			}

			// A new transition restarts the fade-out, so the wait always counts from the latest
			// transition.
			this.StopAllRoutines("music_fadeout");
			this.StartRoutine(FadeOutMusic(state), "music_fadeout");
		}

		private bool fadingOut = false;

		IEnumerator FadeOutMusic(Staple.GameState state)
		{
			// Returning to the lobby uses LobbyFadeInWaitTime, so the menu music can come back
			// after a different pause.
			float waitTime = state is GameLobby ? LobbyFadeInWaitTime : TransitionWaitTime;

			fadingOut = true;
			yield return this.StartRoutine(Auto.Float(source.volume, 0f, TrackFadeOutTime, val => source.volume = val), "music_fadeout");
			yield return new WaitForSeconds(waitTime);
			fadingOut = false;
		}

		IEnumerator SmoothlySwitchTracks(AudioClip newClip)
		{
			// Holds the new clip back until the fade-out and its wait are over.
			while (fadingOut)
				yield return null;

			source.clip = newClip;
			source.time = 0f;

			float fadeTime = TrackFadeInTime;
			if (Game.GameStateMachine.CurrentState is GameLobby)
			{
				// In the lobby the menu track resumes at the saved time and fades in over twice
				// TrackFadeOutTime, for example 4 seconds when that is 2.
				fadeTime = TrackFadeOutTime * 2f;
				source.time = savedMenuTrackTime;
			}

			source.Play();

			yield return this.StartRoutine(Auto.Float(source.volume, 1f, fadeTime, val => source.volume = val), "music_transition");
		}

		void SetVolume(float percent, AudioMixerGroup mixerGroup, string exposedParameter, float max)
		{
			percent = Mathf.Clamp01(percent);
			// Maps a 0 to 1 setting onto decibels between -80 and max through the curve. For
			// example, max -10 with the curve giving 0.5 results in -80 + 70 × 0.5 = -45.
			float volume = -80 + (max - -80f) * VolumeChangeCurve.Evaluate(percent);
			mixerGroup.audioMixer.SetFloat(exposedParameter, volume);
		}

		public void UpdateVolume()
		{
			SetVolume(Game.Settings.GameVolume, GameMixerGroup, "game_volume", maxGameVolume);
			SetVolume(Game.Settings.MusicVolume, MusicMixerGroup, "music_volume", maxMusicVolume);
		}

		GameObject IGameComponent.gameObject { get { return gameObject; } }
	}

	public static class AudioMangerExtensions
	{
		/// <summary>
		/// Adds an AudioSource with shared defaults: a partly 3D blend, no doppler shift, a 25 unit
		/// minimum distance, and no automatic or looped playback. With no group given, it uses the
		/// manager's default mixer group.
		/// </summary>
		public static AudioSource SetupAudioSource(this GameObject obj, AudioMixerGroup mixerGroup = null)
		{
			AudioSource audioSrc = obj.AddComponent<AudioSource>();
			audioSrc.outputAudioMixerGroup = mixerGroup ?? AudioManager.Instance.DefaultMixerGroup;
			audioSrc.minDistance = 25f;
			audioSrc.spatialBlend = 0.55f;
			audioSrc.dopplerLevel = 0f;

			audioSrc.playOnAwake = false;
			audioSrc.loop = false;

			return audioSrc;
		}
	}
}
