using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>The bot difficulty picker of a CharacterSelectionBox: Up/Down step the level, Accept keeps it, Back cancels the bot.</summary>
	public class BotSelectionModule : MonoBehaviour
	{
		public Text DifficultyText;

		public void Initialize()
		{
			gameObject.SetActive(false);
		}

		public IEnumerator Configure(MenuActions actions, CharacterSelectionConfig config)
		{
			gameObject.SetActive(true);
			while (true)
			{
				DifficultyText.text = config.GetDifficultyString();
				yield return null;
				if (actions.Back.WasPressed)
					config.Difficulty = -1;
				if (actions.Back.WasPressed || actions.Accept.WasPressed)
					break;
				int step = actions.Up.WasPressed ? 10 : actions.Down.WasPressed ? -10 : 0;
				config.Difficulty = Mathf.Clamp(config.Difficulty + step, 0, 100);
			}
			gameObject.SetActive(false);
		}
	}
}
