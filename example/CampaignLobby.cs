/*
 * Builds the hidden campaign character-select panel with one campaign-only box and a thumbnail
 * strip, stores it on the main menu and makes the Campaign button open it. The main menu carousel
 * must already exist, because the button is looked up by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars.Example
{
	/// <summary>The campaign character select of the lobby, behind the main menu's Campaign button.</summary>
	public static class CampaignLobby
	{
		public static void Build(Transform root, MainMenuPanel mainMenu)
		{
			var panel = Ui.Panel<CampaignCharacterSelection>("CampaignCharacterSelection", root);
			var box = Ui.Add<CharacterSelectionBox>("Player1", panel.transform);
			box.CampaignCharactersOnly = true;
			box.gameObject.AddComponent<AudioSource>();
			box.Portrait = Ui.Add<Image>("Portrait", box.transform);
			box.Name = Ui.Label(box.transform, "");
			box.ArrowLeft = Ui.Add<UIArrow>("ArrowLeft", box.transform);
			box.ArrowRight = Ui.Add<UIArrow>("ArrowRight", box.transform);
			box.ArrowLeft.FlashableImage = box.ArrowLeft.gameObject.AddComponent<Image>();
			box.ArrowRight.FlashableImage = box.ArrowRight.gameObject.AddComponent<Image>();
			box.AcceptButton = Ui.Add<UIDeviceButton>("Accept", box.transform);
			box.ReadyGraphic = Ui.Node("Ready", box.transform);
			panel.DifficultyText = Ui.Label(panel.transform, "");

			var thumbs = Ui.Add<CharacterThumbController>("Thumbs", panel.transform);
			thumbs.Box = box;
			// The thumb template is parented to the scene root rather than the panel and passed to
			// EngineLoop.MakePrefab. The controller keeps its CharacterThumb as ThumbPrefab.
			var thumb = Ui.Node("Thumb", root);
			EngineLoop.MakePrefab(thumb);
			thumbs.ThumbPrefab = thumb.AddComponent<CharacterThumb>();
			thumbs.ThumbPrefab.ThumbImage = thumb.AddComponent<Image>();
			thumbs.Arrow = Ui.Add<Image>("Arrow", thumbs.transform);
			thumbs.ArrowTransform = thumbs.Arrow.transform;
			// The panel stays inactive until the Campaign button moves the menu to it.
			panel.gameObject.SetActive(false);

			mainMenu.CampaignPanel = panel;
			// First throws InvalidOperationException if no carousel button is named "Campaign";
			// button names come from their labels in Ui.Button.
			mainMenu.MainMenuCarousel.Buttons.First(b => b.name == "Campaign").OnSelect.AddListener(() =>
			{
				mainMenu.SetNextPanel(mainMenu.CampaignPanel);
				mainMenu.Next();
			});
		}
	}
}
