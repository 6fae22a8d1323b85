using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using InControl;
using Staple;
using WandWars;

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
	}

	public enum Key
	{
		Escape,
		R,
	}

	public static class InputManager
	{
		public static void Update() { throw new NotImplementedException(); }
		public static void AttachDevice(InputDevice device) { throw new NotImplementedException(); }
		public static InputDevice ActiveDevice { get; set; }
		public static ReadOnlyCollection<InputDevice> Devices { get; set; }
		public static event Action<InputDevice> OnActiveDeviceChanged;
	}

	public class OneAxisInputControl
	{
		public bool IsPressed { get; set; }
		public bool WasPressed { get; set; }
		public static implicit operator float(OneAxisInputControl control) { throw new NotImplementedException(); }
	}

	public class TwoAxisInputControl
	{
		public float X { get; set; }
		public OneAxisInputControl Left { get; set; }
		public OneAxisInputControl Right { get; set; }
	}

	public class InputDevice
	{
		public InputDevice(string name) { }
		public string Name { get; set; }
		public OneAxisInputControl Action1 { get; set; }
		public OneAxisInputControl Action2 { get; set; }
		public OneAxisInputControl Action3 { get; set; }
		public OneAxisInputControl Action4 { get; set; }
		public OneAxisInputControl LeftTrigger { get; set; }
		public OneAxisInputControl RightBumper { get; set; }
		public bool CommandWasPressed { get; set; }
		public TwoAxisInputControl Direction { get; set; }
		public void Vibrate(float intensity) { throw new NotImplementedException(); }
		public virtual void Update(ulong updateTick, float deltaTime) { throw new NotImplementedException(); }
		protected void AddControl(InputControlType controlType, string handle) { throw new NotImplementedException(); }
		public void UpdateWithState(InputControlType controlType, bool state, ulong updateTick, float deltaTime) { throw new NotImplementedException(); }
		public void Commit(ulong updateTick, float deltaTime) { throw new NotImplementedException(); }
	}

	public interface InputControlSource
	{
		bool GetState(InputDevice inputDevice);
	}

	public class UnityKeyCodeSource : InputControlSource
	{
		public UnityKeyCodeSource(params KeyCode[] keyCodeList) { }
		public bool GetState(InputDevice inputDevice) { throw new NotImplementedException(); }
	}

	public class KeyBindingSource
	{
		public KeyBindingSource(params Key[] keys) { }
	}

	public class PlayerAction : OneAxisInputControl
	{
		public float StateThreshold { get; set; }
		public void AddDefaultBinding(InputControlType control) { throw new NotImplementedException(); }
		public bool AddBinding(KeyBindingSource binding) { throw new NotImplementedException(); }
	}

	public class PlayerTwoAxisAction
	{
	}

	public abstract class PlayerActionSet
	{
		public InputDevice Device { get; set; }
		protected PlayerAction CreatePlayerAction(string name) { throw new NotImplementedException(); }
		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction) { throw new NotImplementedException(); }
		public void Destroy() { throw new NotImplementedException(); }
	}

}
