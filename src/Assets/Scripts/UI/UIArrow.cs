using UnityEngine;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>An arrow beside a selector that bounces when it is used.</summary>
	public class UIArrow : MonoBehaviour
	{
		public Image FlashableImage;

		public void Interact()
		{
			if (!gameObject.activeInHierarchy)
				return;
			StopAllCoroutines();
			transform.localScale = Vector3.one * 1.3f;
			StartCoroutine(transform.ScaleTo(Vector3.one, 0.2f, EaseType.BackOut));
		}
	}
}
