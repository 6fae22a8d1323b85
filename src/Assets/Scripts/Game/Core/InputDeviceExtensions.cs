/*
 * Keeps a static map from input device to chosen colour. The character and player overloads
 * forward to the Color overload, and SetDefaultDeviceColor removes the device's entry.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// Controller light-bar colours (a device without an entry shows its default colour).
	/// </summary>
	public static class InputDeviceExtensions
	{
		public static readonly Dictionary<InputDevice, Color> DeviceColors = new Dictionary<InputDevice, Color>();

		public static void SetDeviceColor(this InputDevice device, Color color)
		{
			// Indexer assignment overwrites, so when a colour is set twice the last one is kept.
			DeviceColors[device] = color;
		}

		public static void SetDeviceColor(this InputDevice device, Character character)
		{
			device.SetDeviceColor(character.Color);
		}

		public static void SetDeviceColor(this InputDevice device, Player player)
		{
			device.SetDeviceColor(player.Color);
		}

		public static void SetDefaultDeviceColor(this InputDevice device)
		{
			DeviceColors.Remove(device);
		}
	}
}
