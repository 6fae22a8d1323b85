// Stand-ins for the game's renderer effects (Unity's Bloom image effect, GameRenderer, CustomVignette, SpriteBlurTrail,
// ImageUVAnimator): they keep the state their callers set and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Empty here; Unity's Standard Assets Bloom adds glow to bright parts of the camera image.
	/// </summary>
	public class Bloom : MonoBehaviour
	{
	}
}

namespace WandWars
{
	public class GameRenderer : SingletonBehaviour<GameRenderer>
	{
		public void OnSceneChanged()
		{
		}

		public void UpdateScreenSize()
		{
		}

		public void UpdateGameScreenScaling()
		{
		}
	}

	public class SpriteBlurTrail : MonoBehaviour
	{
		public bool Enabled { get; set; }
	}

	public class CustomVignette : MonoBehaviour
	{
		public float chromaticAberration;
		public float intensity;
		public float maxAberration;
		public float maxIntensity;

		public void SetMaxAbberationAndIntensity(float aberration, float intensity)
		{
			maxAberration = aberration;
			maxIntensity = intensity;
		}
	}

	public class ImageUVAnimator : MonoBehaviour
	{
	}
}
