// Stand-in for the Unity engine's services, components and assets (UnityEngine): time, keyboard input, application,
// resources, audio, rendering/physics components that only keep their state, and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Audio;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

		internal static void NextFrame()
		{
			pressed = new HashSet<KeyCode>(held);
			pressed.ExceptWith(last);
			last = new HashSet<KeyCode>(held);
		}
	}

	public enum KeyCode
	{
		C,
		V,
		X,
		Space,
		Return,
		Escape,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		LeftBracket,
		RightBracket,
		R,
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "WandWars");

		/// <summary>
		/// Unlike Unity, which closes the player, this only sets EngineLoop.QuitRequested for the
		/// host to read.
		/// </summary>
		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		// A registered asset (or its GameObject's component), else a TextAsset from <ResourcesPath>/<path>.json or .txt, else null.
		public static T Load<T>(string path) where T : Object
		{
			if (assets.TryGetValue(path, out var asset))
				return asset as T ?? (asset as GameObject)?.GetComponent<T>();
			foreach (var file in new[] { path + ".json", path + ".txt" })
				if (typeof(T) == typeof(TextAsset) && File.Exists(Path.Combine(EngineLoop.ResourcesPath, file)))
					return new TextAsset(File.ReadAllText(Path.Combine(EngineLoop.ResourcesPath, file))) as T;
			return null;
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class AudioSource : Component
	{
		bool playing;
		float oneShotTimeLeft;

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => playing || oneShotTimeLeft > 0f;
		public bool ignoreListenerPause { get; set; }
		public bool playOnAwake { get; set; }
		public float spatialBlend { get; set; }
		public float minDistance { get; set; }
		public float dopplerLevel { get; set; }
		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		public void Play()
		{
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
			oneShotTimeLeft = 0f;
			time = 0f;
		}

		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// The volumeScale is ignored and nothing is heard. Only the clip's length is kept, so
			// isPlaying stays true for that long. Unity plays the shot at that scaled volume.
			oneShotTimeLeft = Math.Max(oneShotTimeLeft, clip ? clip.length : 0f);
		}

		internal void Advance(float dt)
		{
			if (AudioListener.pause && !ignoreListenerPause)
				return;
			oneShotTimeLeft -= dt;
			if (!playing)
				return;
			time += dt;
			if (time < clip.length)
				return;
			if (loop && clip.length > 0f)
				time %= clip.length;
			else
				Stop();
		}
	}

	public class AudioListener : Component
	{
		public static bool pause { get; set; }
	}

	public class Camera : Component
	{
	}

	public class Collider2D : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// The velocity is only stored: no physics step moves the body, unlike Unity.
		/// </summary>
		public Vector2 velocity { get; set; }

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}
	}

	public class ParticleSystem : Component
	{
		public EmissionModule emission { get; } = new EmissionModule();
		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;

		[Serializable]
		public class EmissionModule
		{
			public bool enabled { get; set; } = true;
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		/// <summary>
		/// Nothing is copied from source here, whereas Unity's copy constructor takes over the
		/// source material's shader and properties.
		/// </summary>
		public Material(Material source)
		{
		}

		// Nothing is drawn: shader properties are not kept.
		public void SetColor(string name, Color value)
		{
		}
	}

	public class PhysicsMaterial2D : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}

	public class Canvas : Component
	{
	}

	public class CanvasRenderer : Component
	{
		// Nothing is drawn: the tint is not kept.
		public void SetColor(Color color)
		{
		}
	}

	public class Animator : Component
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	// Adds the required component first when the component is added (AddComponent).
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type requiredComponent;

		public RequireComponent(Type requiredComponent)
		{
			this.requiredComponent = requiredComponent;
		}
	}

	public class CreateAssetMenuAttribute : Attribute
	{
	}
}
