using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars.Example
{
	/// <summary>The scenes the game loads by name, built as the game's scene files lay them out.</summary>
	public static class Scenes
	{
		public static GameObject Build(string name)
		{
			var root = new GameObject(name);
			root.SetActive(false);
			Ui.Add<Camera>("Camera", root.transform);
			EventSystem.current = Ui.Add<EventSystem>("EventSystem", root.transform);
			if (name == "GameLobby")
				LobbyScene.Build(root.transform);
			else
				ArenaScene.Build(root.transform, name);
			return root;
		}
	}
}
