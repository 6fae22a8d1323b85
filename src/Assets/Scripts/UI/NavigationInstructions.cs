/*
 * Fades in a navigation hint, highlights its button and waits for Action1 on the active device. It
 * then marks the button selected, fades out and deactivates itself shortly after the fade ends.
 */
namespace WandWars
{
	using System.Collections;
	using System.Linq;
	using InControl;
	using UnityEngine;

	public class NavigationInstructions: MonoBehaviour
	{
		public MenuButton ZButton;
		private CanvasGroup canvasGroup;

		private void Awake()
		{
			canvasGroup = GetComponentInChildren<CanvasGroup>();
			canvasGroup.alpha = 0f;
		}

		public Coroutine Show()
		{
			gameObject.SetActive(true);
			// Cancels any show or fade still running, so calling Show again restarts from the
			// fade-in.
			StopAllCoroutines();
			return StartCoroutine(ShowAsync());
		}

		private IEnumerator ShowAsync()
		{
			yield return StartCoroutine(Auto.Float(0f, 1f, 0.5f, val => { canvasGroup.alpha = val; }));
			ZButton.Highlight();
			while (true)
			{
				if (InputManager.ActiveDevice.Action1.WasPressed)
				{
					ZButton.Select();
					break;
				}
				yield return null;
			}

			yield return new WaitForSeconds(0.2f);
			StartCoroutine(Auto.Float(canvasGroup.alpha, 0f, 0.4f, val => { canvasGroup.alpha = val; }));
			// Deactivates at 0.45 seconds, just after the 0.4-second fade-out has finished.
			this.ExecuteAfter(0.45f, () => {
				gameObject.SetActive(false);
			});
		}
	}
}
