using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// A character select of CharacterSelectionBoxes. The device that entered joins the first box, other devices join a free
	/// box with Accept, and X (Action3) makes a free box a bot: its difficulty, then its character, chosen by that device.
	/// When every joined box is confirmed (two at least, where there are more boxes) and one presses Accept again,
	/// it makes one GameLobby player per box and goes on.
	/// </summary>
	public class CharacterSelection : Panel
	{
		private CharacterSelectionBox[] boxes;

		protected override void Awake()
		{
			base.Awake();
			boxes = GetComponentsInChildren<CharacterSelectionBox>(true);
			foreach (var box in boxes)
			{
				box.PressedBack += PressedBack;
				box.ReadyToFight += ReadyToFight;
			}
		}

		public override void Enter()
		{
			base.Enter();
			foreach (var character in Game.GlobalResources.GetCharacters(true))
				character.Confirmed = false;
			foreach (var box in boxes)
			{
				box.SelectionConfig = new CharacterSelectionConfig();
				box.SetState(CharacterSelectionBox.SelectionState.Inactive);
			}
			Join(boxes[0], InputManager.ActiveDevice);
		}

		void Join(CharacterSelectionBox box, InputDevice device)
		{
			box.SetInputDevice(device);
			box.SetState(CharacterSelectionBox.SelectionState.Active);
			box.SetCharacterIndex(box.CharacterIndex);
		}

		protected virtual void PressedBack(CharacterSelectionBox box)
		{
			if (box.SelectionConfig.IsBot)
			{
				box.SelectionConfig.Difficulty = -1;
				box.SetState(CharacterSelectionBox.SelectionState.Inactive);
			}
			else
				Previous();
		}

		void ReadyToFight(CharacterSelectionBox box)
		{
			var joined = boxes.Where(x => x.State != CharacterSelectionBox.SelectionState.Inactive).ToList();
			if (joined.Count < Mathf.Min(2, boxes.Length) || joined.Any(x => x.State != CharacterSelectionBox.SelectionState.Confirmed))
				return;

			GameLobby.Players = new List<Player>();
			foreach (var joinedBox in joined)
			{
				bool bot = joinedBox.SelectionConfig.IsBot;
				var player = new Player(joinedBox.SelectedCharacter, (PlayerNumber)GameLobby.Players.Count, bot ? null : joinedBox.Device, null, bot);
				if (bot)
					player.BotDifficulty = joinedBox.SelectionConfig.Difficulty;
				GameLobby.Players.Add(player);
				joinedBox.SetState(CharacterSelectionBox.SelectionState.Frozen);
			}
			Next();
		}

		protected override IEnumerator Run()
		{
			while (true)
			{
				var free = boxes.FirstOrDefault(x => x.State == CharacterSelectionBox.SelectionState.Inactive);
				var owner = boxes.FirstOrDefault(x => x.State != CharacterSelectionBox.SelectionState.Inactive && !x.SelectionConfig.IsBot && x.Device == InputManager.ActiveDevice);
				var device = InputManager.Devices.FirstOrDefault(d => d.Action1.WasPressed && boxes.All(x => x.State == CharacterSelectionBox.SelectionState.Inactive || x.Device != d));
				if (free != null && device != null)
				{
					yield return null;
					Join(free, device);
				}
				else if (free != null && owner != null && menuActions.Action3.WasPressed)
					yield return AddBot(free, owner);
				yield return null;
			}
		}

		// The owner's box waits while it sets up the bot's difficulty and character; Back cancels the bot.
		IEnumerator AddBot(CharacterSelectionBox bot, CharacterSelectionBox owner)
		{
			var ownerState = owner.State;
			owner.SetState(CharacterSelectionBox.SelectionState.Frozen);
			bot.SelectionConfig.Difficulty = GameLobby.MatchConfig.BotDifficulty;
			bot.SetState(CharacterSelectionBox.SelectionState.AIConfiguration);
			yield return bot.BotSelectionModule.Configure(menuActions, bot.SelectionConfig);
			yield return null;
			if (bot.SelectionConfig.IsBot)
				Join(bot, owner.Device);
			else
				bot.SetState(CharacterSelectionBox.SelectionState.Inactive);
			while (bot.State == CharacterSelectionBox.SelectionState.Active)
				yield return null;
			yield return null;
			owner.SetState(ownerState);
		}
	}
}
