using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// A single aimer arrow.
	/// </summary>
	public class PlayerAimerArrow : MonoBehaviour
	{
		/// <summary>
		/// Graphic carries the aimer colour. InnerGraphic is white, with its alpha following the
		/// ball's launch delay.
		/// </summary>
		public SpriteRenderer Graphic;
		public SpriteRenderer InnerGraphic;
	}
}
