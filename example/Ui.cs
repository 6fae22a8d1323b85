/*
 * Builds named GameObject hierarchies. Node creates and parents an object, and Add, Panel, Label,
 * Button and Carousel put components and children on it. Buttons are named after their label text,
 * which is how other builders find carousel buttons by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>Small builders for the host's scene objects (what Unity's scene files would hold).</summary>
	public static class Ui
	{
		public static GameObject Node(string name, Transform parent)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent) where T : Component
		{
			return Node(name, parent).AddComponent<T>();
		}

		public static T Panel<T>(string name, Transform parent) where T : WandWars.Panel
		{
			var go = Node(name, parent);
			// Every panel gets a CanvasGroup before its panel component.
			go.AddComponent<CanvasGroup>();
			return go.AddComponent<T>();
		}

		public static Text Label(Transform parent, string text)
		{
			var label = Add<Text>("Text", parent);
			label.text = text;
			return label;
		}

		public static MenuButton Button(Transform parent, string label)
		{
			var button = Add<MenuButton>(label, parent);
			button.ButtonText = Label(button.transform, label);
			return button;
		}

		public static RectTransformCarousel Carousel(string name, Transform parent, params string[] labels)
		{
			var carousel = Add<RectTransformCarousel>(name, parent);
			carousel.gameObject.AddComponent<Selectable>();
			foreach (var label in labels)
				Button(carousel.transform, label);
			return carousel;
		}
	}
}
