/*
 * Rumbles a controller at a given intensity for a given number of seconds unless the vibration
 * setting is off. Disabling the component stops the motor on every device InputManager lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

namespace WandWars
{
	public class InputVibrator : Singleton<InputVibrator>
	{
		private Dictionary<InputDevice, Coroutine> currentVibrations = new Dictionary<InputDevice, Coroutine>();

		public void Vibrate(InputDevice device, float intensity, float time)
		{
			if (!Game.Settings.ControllerVibration || device == null)
				return;

			Coroutine c = null;
			// Stopping the older timer keeps it from zeroing the motor partway through this newer
			// rumble.
			if (currentVibrations.TryGetValue(device, out c))
				StopCoroutine(c);
			currentVibrations[device] = StartCoroutine(VibrateAsync(device, intensity, time));
		}

		IEnumerator VibrateAsync(InputDevice device, float intensity, float time)
		{
			device.Vibrate(intensity);
			while (time > 0)
			{
				// Unscaled time keeps the duration in real seconds even when the game's time scale
				// changes.
				time -= Time.unscaledDeltaTime;
				yield return null;
			}

			if (device != null)
				device.Vibrate(0);
		}

		void OnDisable()
		{
			foreach (var device in InputManager.Devices)
				device.Vibrate(0);
		}
	}
}
