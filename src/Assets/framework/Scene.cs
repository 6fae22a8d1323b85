/*
 * Tracks the loaded scene: SceneLoader.Load has the engine replace the current scene, stores its
 * root transform and wraps the first camera found under it, and InstantiateInScene clones an
 * object and parents it under that root so it is unloaded with the scene. Load must run before
 * InstantiateInScene, or clones get the previous or a null parent.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Staple
{
	public class Scene
	{
		/// <summary>Root of the loaded scene; objects parented under it die with the scene.</summary>
		public static Transform CurrentScene { get; internal set; }

		public Camera Camera;

		public static T InstantiateInScene<T>(T original, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) where T : Object
		{
			T clone = Object.Instantiate(original);
			Transform transform = GlobalExtensions.TransformOf(clone);
			transform.SetParent(CurrentScene);
			transform.position = position;
			// A default Quaternion is all zeros, which is not a valid rotation, so an omitted
			// argument means identity.
			transform.rotation = rotation.Equals(default(Quaternion)) ? Quaternion.identity : rotation;
			return clone;
		}
	}

	public static class SceneLoader
	{
		public static Scene CurrentScene { get; private set; }

		public static void Load(string sceneName)
		{
			Scene.CurrentScene = EngineLoop.LoadScene(sceneName).transform;
			CurrentScene = new Scene { Camera = Scene.CurrentScene.GetComponentInChildren<Camera>() };
		}
	}
}
