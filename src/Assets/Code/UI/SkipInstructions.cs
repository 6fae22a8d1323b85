using UnityEngine;

namespace WandWars {
    /// <summary>
    /// The "press to skip" prompt shown while only bots fight on, with the button of the last dead human's device.
    /// </summary>
    public class SkipInstructions : MonoBehaviour {
        public UIDeviceButton DeviceButton;

        public void Show() {
            DeviceButton.transform.localScale = Vector3.one;
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        public void PressButton() {
            DeviceButton.transform.localScale = Vector3.one * 0.8f;
        }
    }
}
