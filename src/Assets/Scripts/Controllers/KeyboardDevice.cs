/*
 * Presents fixed keyboard keys to InControl as a gamepad-style device. The constructor registers
 * four left-stick directions and four action buttons and builds one key source per key. Each
 * Update reads every key, writes its pressed state into the matching control, then commits the
 * frame so the new values take effect.
 */
using InControl;
using UnityEngine;

namespace WandWars
{
	public class KeyboardDevice : InputDevice
	{
		InControl.InputControlSource left;
		InControl.InputControlSource right;
		InControl.InputControlSource up;
		InControl.InputControlSource down;
	
		InControl.InputControlSource v;
		InControl.InputControlSource c;
		InControl.InputControlSource x;
		InControl.InputControlSource space;
		InControl.InputControlSource retrn;

		public KeyboardDevice() : base("Keyboard")
		{
			// Controls must be registered here, since Update writes to them by control type.
			AddControl(InputControlType.LeftStickLeft, "Left Stick Left");
			AddControl(InputControlType.LeftStickRight, "Left Stick Right");
			AddControl(InputControlType.LeftStickUp, "Left Stick Up");
			AddControl(InputControlType.LeftStickDown, "Left Stick Down");
			AddControl(InputControlType.Action1, "A");
			AddControl(InputControlType.Action2, "B");
			AddControl(InputControlType.Action3, "X");
			AddControl(InputControlType.Action4, "Y");
		
			left = new UnityKeyCodeSource(
				KeyCode.LeftArrow
			);

			right = new UnityKeyCodeSource(
				KeyCode.RightArrow
			);

			up = new UnityKeyCodeSource(
				KeyCode.UpArrow
			);

			down = new UnityKeyCodeSource(
				KeyCode.DownArrow
			);
		
			v = new UnityKeyCodeSource(
				KeyCode.V
			);

			c = new UnityKeyCodeSource(
				KeyCode.C
			);

			x = new UnityKeyCodeSource(
				KeyCode.X
			);
		
			space = new UnityKeyCodeSource(
				KeyCode.Space
			);

			retrn = new UnityKeyCodeSource(
				KeyCode.Return
			);
		}

		public override void Update(ulong updateTick, float deltaTime)
		{
			UpdateWithState(InputControlType.LeftStickLeft, left.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.LeftStickRight, right.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.LeftStickUp, up.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.LeftStickDown, down.GetState(null), updateTick, deltaTime);
		
			// Key letters don't match the button labels: C or Return drives Action1 (A), X drives
			// B, V drives X and Space drives Y. Action1 reads as pressed while either of its two
			// keys is held.
			UpdateWithState(InputControlType.Action1, c.GetState(null) || retrn.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.Action2, x.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.Action3, v.GetState(null), updateTick, deltaTime);
			UpdateWithState(InputControlType.Action4, space.GetState(null), updateTick, deltaTime);
		
			// Commit comes after all eight writes so they land in the same update tick.
			Commit(updateTick, deltaTime);
		}

	}
}
