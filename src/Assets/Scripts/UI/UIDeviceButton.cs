using InControl;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>Shows the glyph of a control (ControlType) for the kind of device given: keyboard, PlayStation or Xbox.</summary>
	[RequireComponent(typeof(Image))]
	public class UIDeviceButton : MonoBehaviour
	{
		public InputControlType ControlType;

		public void SetInputDevice(InputDevice device)
		{
			GlobalResources.DeviceButtonSpriteSet set;
			// Without a sprite set for ControlType, the image keeps its current sprite.
			if (!Game.GlobalResources.DeviceButtonSpriteSets.TryGetValue(ControlType, out set))
				return;
			string deviceName = device.Name.ToLower();
			// The check ignores case. Names starting with "keyboard" get keyboard glyphs and names
			// containing "playstation" get PlayStation ones; every other device shows Xbox glyphs.
			GetComponent<Image>().sprite = deviceName.StartsWith("keyboard") ? set.Keyboard : deviceName.Contains("playstation") ? set.PlayStation : set.XBoxController;
		}
	}
}
