/*
 * Adds an AudioManager and an AudioSourcePool to the Game object. The manager gets one menu track,
 * three game tracks and five mixer groups that all share one mixer, whose game and music volumes
 * start at 0.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace WandWars.Example
{
	/// <summary>The Game object's audio: the AudioManager with its tracks and mixer groups, and the sound pool.</summary>
	public static class Audio
	{
		public static void Build(GameObject game)
		{
			var mixer = new AudioMixer();
			mixer.SetFloat("game_volume", 0f);
			mixer.SetFloat("music_volume", 0f);
			var audio = game.AddComponent<AudioManager>();
			audio.MenuTrack = new AudioClip("menu", 60f);
			audio.GameTracks = new[] { new AudioClip("battle", 90f), new AudioClip("duel", 90f), new AudioClip("finale", 90f) };
			audio.DefaultMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			audio.GameMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			audio.MusicMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			audio.VoiceMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			audio.UIMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			// The keyframes are (0,0), (0.5,0.8) and (1,1), so evaluating the curve at 0.5 gives
			// 0.8.
			audio.VolumeChangeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f));
			game.AddComponent<AudioSourcePool>();
		}
	}
}
