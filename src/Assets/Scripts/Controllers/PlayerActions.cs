using UnityEngine;
using InControl;

namespace WandWars
{
	/// <summary>
	/// Wand Wars player actions.
	/// </summary>
	public class PlayerActions : PlayerActionSet
	{
		/// <summary>
		/// Gets or sets the player's "A" button.
		/// </summary>
		public PlayerAction A;

		/// <summary>
		/// Gets or sets the player's "B" button.
		/// </summary>
		public PlayerAction B;

		/// <summary>
		/// Gets or sets the player's "X" button.
		/// </summary>
		public PlayerAction X;

		/// <summary>
		/// Gets or sets the player's "Y" button.
		/// </summary>
		public PlayerAction Y;

		/// <summary>
		/// Gets the player's left button.
		/// </summary>
		public PlayerAction Left;

		/// <summary>
		/// Gets the player's right button.
		/// </summary>
		public PlayerAction Right;

		/// <summary>
		/// Gets the player's upward button.
		/// </summary>
		public PlayerAction Up;

		/// <summary>
		/// Gets the player's downward button.
		/// </summary>
		public PlayerAction Down;

		/// <summary>
		/// Gets the player's Move vector.
		/// </summary>
		public PlayerTwoAxisAction Move;

		/// <summary>
		/// Creates a new <see cref="PlayerActions"/> instance.
		/// </summary>
		public PlayerActions()
		{
			A = CreatePlayerAction("A");
			B = CreatePlayerAction("B");
			X = CreatePlayerAction("X");
			Y = CreatePlayerAction("Y");

			Left = CreatePlayerAction("Left");
			Right = CreatePlayerAction("Right");
			Up = CreatePlayerAction("Up");
			Down = CreatePlayerAction("Down");

			// InControl takes the axes in the order negative X, positive X, negative Y, positive
			// Y. Swapping Down and Up would invert vertical movement.
			Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
		}



		/// <summary>
		/// Creates the default player bindings.
		/// </summary>
		public void CreateDefaultBindings()
		{
			A.AddDefaultBinding(InputControlType.Action1);
			B.AddDefaultBinding(InputControlType.Action2);
			X.AddDefaultBinding(InputControlType.Action3);
			Y.AddDefaultBinding(InputControlType.Action4);

			Left.AddDefaultBinding(InputControlType.LeftStickLeft);
			Right.AddDefaultBinding(InputControlType.LeftStickRight);
			Up.AddDefaultBinding(InputControlType.LeftStickUp);
			Down.AddDefaultBinding(InputControlType.LeftStickDown);

			// The D-pad is bound in addition to the left stick, so either one drives the same
			// actions and therefore Move.
			Left.AddDefaultBinding(InputControlType.DPadLeft);
			Right.AddDefaultBinding(InputControlType.DPadRight);
			Up.AddDefaultBinding(InputControlType.DPadUp);
			Down.AddDefaultBinding(InputControlType.DPadDown);
		}
	}
}
