// Stand-in for the InControl input library: devices holding one control per InputControlType, the InputManager hub
// (devices, active device) and player action sets reading device controls and keyboard keys.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		Action1,
		Action2,
		Action3,
		Action4,
		LeftTrigger,
		RightBumper,
		Command,
	}

	public enum Key
	{
		Escape,
		R,
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static readonly InputDevice nullDevice = new InputDevice("None");
		static InputDevice activeDevice;
		static ulong tick;
		internal static readonly List<PlayerActionSet> actionSets = new List<PlayerActionSet>();

		public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();
		public static InputDevice ActiveDevice => activeDevice ?? nullDevice;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		public static void AttachDevice(InputDevice device)
		{
			devices.Add(device);
		}

		internal static void Reset()
		{
			devices.Clear();
			actionSets.Clear();
			activeDevice = null;
		}

		public static void Update()
		{
			tick++;
			foreach (var device in devices)
			{
				device.Update(tick, Time.unscaledDeltaTime);
				// A device becomes active here only when one of its controls is freshly pressed,
				// whereas InControl makes active whichever device's input changed most recently,
				// stick movement included.
				if (device != activeDevice && device.controls.Any(c => c.WasPressed))
				{
					activeDevice = device;
					OnActiveDeviceChanged?.Invoke(device);
				}
			}
			foreach (var set in actionSets)
				set.Update();
		}
	}

	public class OneAxisInputControl
	{
		internal float nextValue;

		public float Value { get; private set; }
		public bool IsPressed { get; private set; }
		public bool WasPressed { get; private set; }
		public float StateThreshold { get; set; } = 0.5f;

		internal void Commit(float value)
		{
			var wasDown = IsPressed;
			Value = value;
			IsPressed = value >= StateThreshold;
			WasPressed = IsPressed && !wasDown;
		}

		public static implicit operator float(OneAxisInputControl control) => control.Value;
	}

	public class TwoAxisInputControl
	{
		public float X => Right.Value - Left.Value;
		public OneAxisInputControl Left { get; } = new OneAxisInputControl();
		public OneAxisInputControl Right { get; } = new OneAxisInputControl();
	}

	public class InputDevice
	{
		internal readonly OneAxisInputControl[] controls = new OneAxisInputControl[Enum.GetValues<InputControlType>().Length];

		public InputDevice(string name)
		{
			Name = name;
			for (int i = 0; i < controls.Length; i++)
				controls[i] = new OneAxisInputControl();
		}

		public string Name { get; }
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();
		public float VibrationIntensity { get; private set; }
		public OneAxisInputControl Action1 => GetControl(InputControlType.Action1);
		public OneAxisInputControl Action2 => GetControl(InputControlType.Action2);
		public OneAxisInputControl Action3 => GetControl(InputControlType.Action3);
		public OneAxisInputControl Action4 => GetControl(InputControlType.Action4);
		public OneAxisInputControl LeftTrigger => GetControl(InputControlType.LeftTrigger);
		public OneAxisInputControl RightBumper => GetControl(InputControlType.RightBumper);
		public bool CommandWasPressed => GetControl(InputControlType.Command).WasPressed;

		internal OneAxisInputControl GetControl(InputControlType controlType) => controls[(int)controlType];

		/// <summary>
		/// This stub only stores the intensity and drives no motor, whereas InControl passes
		/// vibration on to devices that support it.
		/// </summary>
		public void Vibrate(float intensity)
		{
			VibrationIntensity = intensity;
		}

		public virtual void Update(ulong updateTick, float deltaTime)
		{
			Commit(updateTick, deltaTime);
		}

		protected void AddControl(InputControlType controlType, string handle)
		{
			// every device already holds a control of each type
		}

		public void UpdateWithState(InputControlType controlType, bool state, ulong updateTick, float deltaTime)
		{
			GetControl(controlType).nextValue = state ? 1 : 0;
		}

		public void Commit(ulong updateTick, float deltaTime)
		{
			foreach (var control in controls)
				control.Commit(control.nextValue);
			Direction.Left.Commit(Math.Max(GetControl(InputControlType.LeftStickLeft).Value, GetControl(InputControlType.DPadLeft).Value));
			Direction.Right.Commit(Math.Max(GetControl(InputControlType.LeftStickRight).Value, GetControl(InputControlType.DPadRight).Value));
		}
	}

	public interface InputControlSource
	{
		bool GetState(InputDevice inputDevice);
	}

	public class UnityKeyCodeSource : InputControlSource
	{
		readonly KeyCode[] keyCodeList;

		public UnityKeyCodeSource(params KeyCode[] keyCodeList)
		{
			this.keyCodeList = keyCodeList;
		}

		public bool GetState(InputDevice inputDevice) => keyCodeList.Any(Input.GetKey);
	}

	public class KeyBindingSource
	{
		readonly KeyCode[] keys;

		public KeyBindingSource(params Key[] keys)
		{
			// a key combo: held while all its keys are held; InControl's Key names are Unity's KeyCode names
			this.keys = keys.Select(key => Enum.Parse<KeyCode>(key.ToString())).ToArray();
		}

		internal bool IsPressed => keys.All(Input.GetKey);
	}

	public class PlayerAction : OneAxisInputControl
	{
		readonly List<InputControlType> defaultBindings = new List<InputControlType>();
		readonly List<KeyBindingSource> keyBindings = new List<KeyBindingSource>();

		public void AddDefaultBinding(InputControlType control)
		{
			defaultBindings.Add(control);
		}

		/// <summary>
		/// This stub always returns true and keeps repeats, whereas InControl returns false for a
		/// binding the action already holds.
		/// </summary>
		public bool AddBinding(KeyBindingSource binding)
		{
			keyBindings.Add(binding);
			return true;
		}

		internal void Update(InputDevice device)
		{
			float value = keyBindings.Any(k => k.IsPressed) ? 1 : 0;
			foreach (var controlType in defaultBindings)
				value = Math.Max(value, device.GetControl(controlType).Value);
			Commit(value);
		}
	}

	public class PlayerTwoAxisAction
	{
		readonly PlayerAction left, right, down, up;

		internal PlayerTwoAxisAction(PlayerAction left, PlayerAction right, PlayerAction down, PlayerAction up)
		{
			this.left = left;
			this.right = right;
			this.down = down;
			this.up = up;
		}

		public float X => right.Value - left.Value;
		public float Y => up.Value - down.Value;
	}

	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();

		protected PlayerActionSet()
		{
			InputManager.actionSets.Add(this);
		}

		// null: follow InputManager.ActiveDevice
		public InputDevice Device { get; set; }

		/// <summary>
		/// The name is ignored here, while InControl stores it as the action's Name.
		/// </summary>
		protected PlayerAction CreatePlayerAction(string name)
		{
			var action = new PlayerAction();
			actions.Add(action);
			return action;
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
		}

		public void Destroy()
		{
			InputManager.actionSets.Remove(this);
		}

		internal void Update()
		{
			foreach (var action in actions)
				action.Update(Device ?? InputManager.ActiveDevice);
		}
	}
}
