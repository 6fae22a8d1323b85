/*
 * Gives static access to the scene's main camera, its follow component, its vignette and an
 * overlay camera. Awake fills these, so the static members work only after a CameraController has
 * woken.
 */
using UnityEngine;
using Staple.Cam;
using Staple;
using UnityStandardAssets.ImageEffects;

namespace WandWars
{
	public class CameraController : MonoBehaviour
	{
		static CustomVignette vignette;

		public static Camera CurrentCamera { get; private set; }
		public static CameraFollow Camera { get; private set; }

		[SerializeField]
		public Camera _overlayCamera;
		public static Camera OverlayCamera { get; private set; }

		void Awake()
		{
			CurrentCamera = GetComponent<Camera>();
			Camera = GetComponent<CameraFollow>();
			vignette = GetComponent<CustomVignette>();
			OverlayCamera = _overlayCamera;
		}

		public static void ForcePosition(Vector3 target)
		{
			Camera.transform.position = new Vector3(target.x, target.y, Camera.transform.position.z);
		}

		public static void AddToAberrationAndIntensity(float aberration, float intensity)
		{
			vignette.chromaticAberration += aberration;
			// A positive intensity argument lowers vignette.intensity, while a positive aberration
			// argument raises chromaticAberration.
			vignette.intensity -= intensity;
		}

		public static Bloom GetBloom()
		{
			// Returns null when no controller has woken yet.
			if (Camera == null) return null;
			return Camera.GetComponent<Bloom>();
		}
	}
}
