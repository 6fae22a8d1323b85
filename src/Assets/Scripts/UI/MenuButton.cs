/*
 * Pop feedback for a menu label: highlight and enter scale it to 1.1, select scales it to 1.2, and
 * it eases back to 1 over 0.2 seconds. Enter also plays its sound, and select and enter raise
 * their events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>
	/// A menu item: a label that pops when highlighted, entered (became the current item) or selected (pressed).
	/// </summary>
	public class MenuButton : MonoBehaviour
	{
		/// <summary>
		/// Set this to silence only the next Enter on any button; Enter clears it.
		/// </summary>
		public static bool DisableNextEnterSound;

		public Text ButtonText;
		public UnityEvent OnSelect;
		public UnityEvent OnEnter;
		public object Value;
		public Color BlinkColor = Color.white;
		public AudioClip EnterSound;

		public void Highlight()
		{
			Pop(1.1f);
		}

		public void Select()
		{
			Pop(1.2f);
			OnSelect.Invoke();
		}

		public void Enter()
		{
			if (DisableNextEnterSound)
				DisableNextEnterSound = false;
			else if (EnterSound != null)
				AudioSourcePool.Instance.PlayAtPoint(EnterSound, transform.position, spatialBlend: 0f);
			Pop(1.1f);
			OnEnter.Invoke();
		}

		private void Pop(float scale)
		{
			if (!gameObject.activeInHierarchy)
				return;
			StopAllCoroutines();
			transform.localScale = Vector3.one * scale;
			StartCoroutine(transform.ScaleTo(Vector3.one, 0.2f, EaseType.BackOut));
		}
	}
}
