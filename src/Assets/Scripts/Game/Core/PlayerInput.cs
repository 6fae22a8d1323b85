using System.Collections.Generic;
using InControl;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// Routes a device's PlayerActions to the entity it sits on: the stick moves it, A opens the wizard's catch, B dashes
	/// and X fires an arcane shot. The static Enabled gate turns all player control off while players spawn or the announcer speaks.
	/// </summary>
	public class PlayerInput : MonoBehaviour
	{
		private static Dictionary<InputDevice, PlayerActions> deviceActions = new Dictionary<InputDevice, PlayerActions>();

		public static bool Enabled { get; set; }
		public static Color IdleLighBarColor { get { return new Color(0.4f, 0.2f, 0.6f, 1f); } }

		public InputDevice Device { get; private set; }
		public PlayerActions Actions { get; private set; }

		public static PlayerActions GetActionsForDevice(InputDevice device)
		{
			PlayerActions actions;
			if (!deviceActions.TryGetValue(device, out actions))
			{
				actions = new PlayerActions { Device = device };
				actions.CreateDefaultBindings();
				deviceActions.Add(device, actions);
			}
			return actions;
		}

		public static void SetAllDevicesColor(Color color)
		{
			foreach (var device in InputManager.Devices)
				device.SetDeviceColor(color);
		}

		public void Setup(InputDevice device)
		{
			Device = device;
			Actions = GetActionsForDevice(device);
		}

		void Update()
		{
			if (!Enabled)
				return;
			var entity = GetComponent<GameEntity>();
			entity.Move(new Vector2(Actions.Move.X, Actions.Move.Y));
			var wizard = entity as PlayerController;
			if (wizard == null)
				return;
			if (Actions.A.WasPressed)
				wizard.CatchSpell.Catch();
			if (Actions.B.WasPressed)
				wizard.Dash();
			if (Actions.X.WasPressed)
				wizard.CastArcaneShot();
		}
	}
}
