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

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool(Object o) { throw new NotImplementedException(); }
		public static T Instantiate<T>(T original) where T : Object { throw new NotImplementedException(); }
		public static void Destroy(Object obj) { throw new NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new NotImplementedException(); }
		public static T FindObjectOfType<T>() where T : Object { throw new NotImplementedException(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; set; }
		public Transform transform { get; set; }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName) { throw new NotImplementedException(); }
		public void StopCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public void StopCoroutine(Coroutine routine) { throw new NotImplementedException(); }
		public void StopCoroutine(string methodName) { throw new NotImplementedException(); }
		public void StopAllCoroutines() { throw new NotImplementedException(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { throw new NotImplementedException(); }
	}

	public class GameObject : Object
	{
		public GameObject(string name) { }
		public GameObject gameObject { get; set; }
		public Transform transform { get; set; }
		public bool activeSelf { get; set; }
		public bool activeInHierarchy { get; set; }
		public void SetActive(bool value) { throw new NotImplementedException(); }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Quaternion rotation { get; set; }
		public Transform parent { get; set; }
		public void SetParent(Transform parent) { throw new NotImplementedException(); }
		public void SetParent(Transform parent, bool worldPositionStays) { throw new NotImplementedException(); }
		public void SetAsLastSibling() { throw new NotImplementedException(); }
		public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector3 anchoredPosition3D { get; set; }
	}

	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { }
		public static Vector2 zero { get; set; }
		public static Vector2 left { get; set; }
		public float magnitude { get { throw new NotImplementedException(); } }
		public Vector2 normalized { get { throw new NotImplementedException(); } }
		public static Vector2 operator -(Vector2 a) { throw new NotImplementedException(); }
		public static implicit operator Vector2(Vector3 v) { throw new NotImplementedException(); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public Vector3(float x, float y) { }
		public static Vector3 zero { get; set; }
		public static Vector3 one { get; set; }
		public static Vector3 up { get; set; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) { throw new NotImplementedException(); }
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) { throw new NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new NotImplementedException(); }
	}

	public struct Quaternion
	{
		public static Quaternion Euler(float x, float y, float z) { throw new NotImplementedException(); }
		public static Quaternion identity { get; set; }
	}

	public struct Color
	{
		public float a;
		public static Color white { get; set; }
		public static Color black { get; set; }
		public static Color clear { get; set; }
		public static Color operator +(Color a, Color b) { throw new NotImplementedException(); }
		public static Color operator /(Color a, float b) { throw new NotImplementedException(); }
		public static Color operator *(Color a, float b) { throw new NotImplementedException(); }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { throw new NotImplementedException(); }
		public static int Min(int a, int b) { throw new NotImplementedException(); }
		public static int Max(int a, int b) { throw new NotImplementedException(); }
		public static int Clamp(int value, int min, int max) { throw new NotImplementedException(); }
		public static float Clamp01(float value) { throw new NotImplementedException(); }
		public static float Repeat(float t, float length) { throw new NotImplementedException(); }
		public static int RoundToInt(float f) { throw new NotImplementedException(); }
		public static float Sign(float f) { throw new NotImplementedException(); }
		public static float MoveTowards(float current, float target, float maxDelta) { throw new NotImplementedException(); }
		public static float Abs(float f) { throw new NotImplementedException(); }
		public static float PerlinNoise(float x, float y) { throw new NotImplementedException(); }
	}

	public static class Random
	{
		public static float Range(float minInclusive, float maxInclusive) { throw new NotImplementedException(); }
		public static int Range(int minInclusive, int maxExclusive) { throw new NotImplementedException(); }
		public static float value { get; set; }
		public static Vector2 insideUnitCircle { get; set; }
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; set; }
		public static float unscaledDeltaTime { get; set; }
		public static float time { get; set; }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { throw new NotImplementedException(); }
		public static void SetKey(KeyCode key, bool down) { throw new NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException(); }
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
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; }
		public static void Quit() { throw new NotImplementedException(); }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { throw new NotImplementedException(); }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { throw new NotImplementedException(); }
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds) { }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Component
	{
		public float volume { get; set; }
		public float pitch { get; set; }
		public float time { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool playOnAwake { get; set; }
		public float spatialBlend { get; set; }
		public float minDistance { get; set; }
		public float dopplerLevel { get; set; }
		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public void Play() { throw new NotImplementedException(); }
		public void Stop() { throw new NotImplementedException(); }
		public void PlayOneShot(AudioClip clip) { throw new NotImplementedException(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { throw new NotImplementedException(); }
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
		public bool enabled { get; set; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public Vector2 position { get; set; }
	}

	public class ParticleSystem : Component
	{
		public EmissionModule emission { get; set; }
		public class EmissionModule { public bool enabled { get; set; } }
		public Color startColor { get; set; }
		public float duration { get; set; }
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; }
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Material(Material source) { }
		public void SetColor(string name, Color value) { throw new NotImplementedException(); }
	}

	public class PhysicsMaterial2D : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public class AnimationCurve
	{
		public float Evaluate(float time) { throw new NotImplementedException(); }
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; }
		public bool interactable { get; set; }
	}

	public class Canvas : Component
	{
	}

	public class CanvasRenderer : Component
	{
		public void SetColor(Color color) { throw new NotImplementedException(); }
	}

	public class Animator : Component
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class CreateAssetMenuAttribute : Attribute
	{
	}


	// Host side of the stand-in engine: the frame loop and scene building that Unity itself would do.
	public static class EngineLoop
	{
		public static bool QuitRequested { get; set; }
		public static Func<string, GameObject> SceneBuilder { get; set; }
		public static string ResourcesPath { get; set; }
		public static void Frame(float deltaTime = 1f / 60f) { throw new NotImplementedException(); }
		public static GameObject LoadScene(string name) { throw new NotImplementedException(); }
		public static void MakePrefab(GameObject root) { throw new NotImplementedException(); }
	}
}
