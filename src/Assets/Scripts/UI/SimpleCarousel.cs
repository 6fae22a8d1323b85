using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WandWars
{
	/// <summary>
	/// A value picker bound to a getter and setter: while it is selected and Enabled, Left/Right step through Items (wrapping),
	/// write the value and raise OnValueChanged; Up/Down move the selection to the neighbouring row.
	/// </summary>
	public class SimpleCarousel : MonoBehaviour
	{
		public Text Label;
		public Text ValueText;
		public List<ListItem> Items;
		public Func<object> ValueBindingGetter;
		public Action<object> ValueBindingSetter;
		public UnityEvent OnValueChanged;
		public bool Enabled = true;

		private MenuActions menuActions;
		private bool wasSelected;

		public class ListItem
		{
			public string Label;
			public object Value;
		}

		void OnEnable()
		{
			menuActions = new MenuActions();
			menuActions.CreateDefaultBindings();
		}

		void OnDisable()
		{
			menuActions.Destroy();
		}

		void Update()
		{
			int index = Items.FindIndex(x => x.Value.Equals(ValueBindingGetter()));
			ValueText.text = index < 0 ? "" : Items[index].Label;

			bool selected = EventSystem.current.currentSelectedGameObject == gameObject;
			if (selected && wasSelected && Enabled && EventSystem.current.sendNavigationEvents)
			{
				int step = menuActions.Right.WasPressed ? 1 : menuActions.Left.WasPressed ? -1 : 0;
				if (step != 0)
				{
					ValueBindingSetter(Items[(int)Mathf.Repeat(index + step, Items.Count)].Value);
					OnValueChanged.Invoke();
				}
				else
					RectTransformCarousel.Navigate(gameObject, menuActions);
			}
			wasSelected = selected;
		}
	}
}
