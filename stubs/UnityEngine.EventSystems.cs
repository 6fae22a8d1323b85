// Stand-in for Unity's event system (UnityEngine.EventSystems): the current selection and its select/deselect callbacks.
using System.Linq;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public bool sendNavigationEvents { get; set; } = true;
		public GameObject currentSelectedGameObject { get; private set; }

		void OnEnable()
		{
			current = this;
		}

		/// <summary>
		/// Unlike Unity, this stub has no guard against a nested call made from a select or
		/// deselect handler.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (selected == currentSelectedGameObject)
				return;
			var old = currentSelectedGameObject;
			currentSelectedGameObject = selected;
			if (old)
				foreach (var h in old.components.OfType<IDeselectHandler>().ToArray())
					h.OnDeselect(new BaseEventData());
			if (selected)
				foreach (var h in selected.components.OfType<ISelectHandler>().ToArray())
					h.OnSelect(new BaseEventData());
		}
	}

	public class BaseEventData
	{
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
