using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars
{
	/// <summary>
	/// A horizontal carousel of MenuButtons showing one item at a time. While it is the selected object and
	/// navigation is on, Left/Right step through its items (wrapping) and Accept selects the current one.
	/// </summary>
	public class RectTransformCarousel : MonoBehaviour
	{
		public MenuButton StartingItem;
		public UIArrow ArrowLeft;
		public UIArrow ArrowRight;

		public event Action<string> ValueChanged;

		private List<MenuButton> buttons;
		private MenuActions menuActions;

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
			if (eventSystem == null || !eventSystem.sendNavigationEvents || eventSystem.currentSelectedGameObject != gameObject || Buttons.Count == 0)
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
