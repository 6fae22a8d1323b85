/*
 * Builds one On/Off row for the spell cinematics flag and one for each entry of the global spawn
 * list, each bound through closures to the referee character's current loadout. It then waits
 * frame by frame for Back, clears the selection, calls the callback and hides itself. Rows write
 * straight into the loadout as their value changes, so there is no separate apply step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars
{
	/// <summary>
	/// The custom rules editor: an On/Off row for the spell cinematics and for each spawnable item a player gets at spawn,
	/// editing the referee's loadout until Back is pressed.
	/// </summary>
	public class LoadoutPanel : MonoBehaviour
	{
		public SimpleCarousel RowPrefab;
		public RectTransform Container;

		public Coroutine Show(MenuActions actions, LoadoutCharacter character, Action onBackPressed)
		{
			gameObject.SetActive(true);
			return StartCoroutine(Edit(actions, character.CurrentLoadout, onBackPressed));
		}

		private IEnumerator Edit(MenuActions actions, Loadout loadout, Action onBackPressed)
		{
			// Old rows are destroyed first so that reopening the panel does not stack a second set
			// of rows.
			Container.DestroyChildren();
			var first = AddRow("Spell Cinematics", () => !loadout.SpellCinematicDisabled, on => loadout.SpellCinematicDisabled = !on);
			foreach (var item in Game.GlobalResources.SpawnList)
			{
				// Copied to a local so each row's closures capture their own item name.
				string id = item.Name;
				AddRow(id, () => loadout.Items.Contains(id), on =>
				{
					loadout.Items.Remove(id);
					if (on)
						loadout.Items.Add(id);
				});
			}
			EventSystem.current.SetSelectedGameObject(first.gameObject);

			do
				yield return null;
			while (!actions.Back.WasPressed);

			EventSystem.current.SetSelectedGameObject(null);
			onBackPressed();
			gameObject.SetActive(false);
		}

		private SimpleCarousel AddRow(string label, Func<bool> getter, Action<bool> setter)
		{
			var row = Container.InstantiateAndParent(RowPrefab);
			row.Label.text = label;
			row.Items = new List<SimpleCarousel.ListItem>
			{
				new SimpleCarousel.ListItem { Label = "On", Value = true },
				new SimpleCarousel.ListItem { Label = "Off", Value = false }
			};
			row.ValueBindingGetter = () => getter();
			row.ValueBindingSetter = val => setter((bool)val);
			return row;
		}
	}
}
