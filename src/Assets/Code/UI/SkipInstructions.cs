using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// The "press to skip" prompt shown while only bots fight on, with the button of the last dead human's device.
	/// </summary>
	public class SkipInstructions : MonoBehaviour
	{
		public UIDeviceButton DeviceButton;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void PressButton()
		{
			StartCoroutine(DeviceButton.transform.ScaleFrom(Vector3.one * 0.8f, 0.2f, EaseType.BackOut));
		}
	}
}
