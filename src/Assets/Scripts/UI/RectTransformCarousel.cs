using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>
	/// A horizontal carousel of MenuButtons showing one item at a time. While it is the selected object and
	/// navigation is on, Left/Right step through its items (wrapping), Accept selects the current one and
	/// Up/Down move the selection to the neighbouring selectable.
	/// </summary>
	public class RectTransformCarousel : MonoBehaviour
	{
		public MenuButton StartingItem;
		public UIArrow ArrowLeft;
		public UIArrow ArrowRight;

		public event Action<string> ValueChanged;

		private List<MenuButton> buttons;
		private MenuActions menuActions;
		private bool wasSelected;

		public List<MenuButton> Buttons
		{
			get
			{
				if (buttons == null)
					buttons = GetComponentsInChildren<MenuButton>(true).ToList();
				return buttons;
			}
		}

		public int CurrentItemIndex { get; private set; }
		public MenuButton CurrentItem { get { return Buttons.Count > 0 ? Buttons[CurrentItemIndex] : null; } }
		public MenuButton PreviousItem { get; private set; }

		void OnEnable()
		{
			menuActions = new MenuActions();
			menuActions.CreateDefaultBindings();
		}

		void OnDisable()
		{
			menuActions.Destroy();
		}

		void Start()
		{
			SetItemInstantly(StartingItem != null ? StartingItem : CurrentItem);
		}

		void Update()
		{
			var eventSystem = EventSystem.current;
			bool selected = eventSystem != null && eventSystem.currentSelectedGameObject == gameObject;
			bool active = selected && wasSelected;
			wasSelected = selected;
			if (!active || !eventSystem.sendNavigationEvents || Buttons.Count == 0)
				return;

			if (menuActions.Left.WasPressed)
			{
				if (ArrowLeft != null)
					ArrowLeft.Interact();
				Move(-1);
			}
			else if (menuActions.Right.WasPressed)
			{
				if (ArrowRight != null)
					ArrowRight.Interact();
				Move(1);
			}
			else if (menuActions.Accept.WasPressed)
			{
				CurrentItem.Select();
			}
			else
			{
				Navigate(gameObject, menuActions);
			}
		}

		/// <summary>
		/// Up/Down select the previous/next active selectable beside this one (under the same parent), as Unity's
		/// navigation does; the newly selected one takes input from the next frame.
		/// </summary>
		public static void Navigate(GameObject selected, MenuActions actions)
		{
			int step = actions.Down.WasPressed ? 1 : actions.Up.WasPressed ? -1 : 0;
			var selectables = selected.transform.parent.GetComponentsInChildren<Selectable>().Select(x => x.gameObject).ToList();
			int index = selectables.IndexOf(selected);
			if (index >= 0 && index + step >= 0 && index + step < selectables.Count)
				EventSystem.current.SetSelectedGameObject(selectables[index + step]);
		}

		private void Move(int step)
		{
			Show((int)Mathf.Repeat(CurrentItemIndex + step, Buttons.Count));
			CurrentItem.Enter();
			if (ValueChanged != null)
				ValueChanged(CurrentItem.ButtonText.text);
		}

		private void Show(int index)
		{
			PreviousItem = CurrentItem;
			CurrentItemIndex = index;
			for (int i = 0; i < Buttons.Count; i++)
				Buttons[i].gameObject.SetActive(i == index);
		}

		public void SetItemInstantly(MenuButton item)
		{
			if (item == null)
				return;
			Show(Buttons.IndexOf(item));
			item.OnEnter.Invoke();
		}

		public void Clear()
		{
			foreach (var button in Buttons)
				Destroy(button.gameObject);
			Buttons.Clear();
			CurrentItemIndex = 0;
			PreviousItem = null;
		}

		public void Add(MenuButton item)
		{
			item.transform.SetParent(transform, false);
			Buttons.Add(item);
			item.gameObject.SetActive(Buttons.Count - 1 == CurrentItemIndex);
		}

		public void Deselect()
		{
			if (EventSystem.current.currentSelectedGameObject == gameObject)
				EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
