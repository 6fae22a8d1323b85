/*
 * Defines the menu controls as an InControl action set. The constructor creates eight named
 * actions and sets how far a direction must be pushed to count. CreateDefaultBindings, called
 * separately, maps them to gamepad buttons, the left stick, the d-pad and two keyboard keys.
 */
using InControl;
using UnityEngine;

namespace WandWars
{
    public class MenuActions : PlayerActionSet
    {
        public PlayerAction Accept;
        public PlayerAction Back;

        public PlayerAction Left;
        public PlayerAction Right;

        public PlayerAction Up;
        public PlayerAction Down;
        public PlayerAction Action3;

        public PlayerAction Action4; 

        public MenuActions()
        {
            Accept = CreatePlayerAction("Accept");
            Back = CreatePlayerAction("Back");
            Action3 = CreatePlayerAction("Action3");
            Action4 = CreatePlayerAction("Action4");
            Left = CreatePlayerAction("Left");
            Right = CreatePlayerAction("Right");
            Up = CreatePlayerAction("Up");
            Down = CreatePlayerAction("Down");

            // Stick analog values are compared to this constant to determine if we should do the menu action
            Left.StateThreshold = 0.75f;
            // At 0.75, a half tilt of the stick does not trigger Left, Right, Up or Down, while
            // Accept and Back keep the library's default threshold.
            Right.StateThreshold = 0.75f;
            Up.StateThreshold = 0.75f;
            Down.StateThreshold = 0.75f;
        }

        /// <summary>
        /// Must be called after construction, because the constructor leaves every action without
        /// bindings.
        /// </summary>
        public void CreateDefaultBindings()
        {
            Accept.AddDefaultBinding(InputControlType.Action1);
            Back.AddDefaultBinding(InputControlType.Action2);
            // Escape also works as Back, and R as Action4, for keyboard players.
            Back.AddBinding(new KeyBindingSource(Key.Escape));
            Action3.AddDefaultBinding(InputControlType.Action3);
            Action4.AddDefaultBinding(InputControlType.Action4);
            Action4.AddBinding(new KeyBindingSource(Key.R));

            // Each direction gets both a stick binding and a d-pad binding, so either one triggers
            // it.
            Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            Right.AddDefaultBinding(InputControlType.LeftStickRight);
            Up.AddDefaultBinding(InputControlType.LeftStickUp);
            Down.AddDefaultBinding(InputControlType.LeftStickDown);

            Left.AddDefaultBinding(InputControlType.DPadLeft);
            Right.AddDefaultBinding(InputControlType.DPadRight);
            Up.AddDefaultBinding(InputControlType.DPadUp);
            Down.AddDefaultBinding(InputControlType.DPadDown);
        }
    }
}
