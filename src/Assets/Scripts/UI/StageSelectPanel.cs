/*
 * Stage picker that fills its carousel with the unlocked stages. Entering an item updates the
 * preview image, border and arrow colours. Selecting a stage resolves the "random" entry, then
 * either stores the stage in the lobby and builds the next state after StageLoadDelay, or sets it
 * as the current match's retry stage. The last chosen stage is kept in a static field across panel
 * instances.
 */
namespace WandWars
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using InControl;
	using Staple;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	public class StageSelectPanel: Panel
	{
		public RectTransformCarousel Carousel;
		public Image StageImage;
		public Image Border;
		public float StageLoadDelay = 0.5f;
		public MenuButton StageSelectorPrefab;
		public Action StageSelected;
		public Action BackPressed;

		private bool stageSelected;
		private Stage[] stages;
		private static string lastSelectedStage;

		void Start()
		{
			Carousel.Clear();
			// Array order matches carousel button order, so CurrentItemIndex indexes both.
			stages = Game.GlobalResources.Stages.Where(x => !x.Locked).ToArray();

			for (int i = 0; i < stages.Length; i++)
			{
				Stage stage = stages[i];
				MenuButton stageSelector = Instantiate(StageSelectorPrefab);
				stageSelector.ButtonText.text = stage.DisplayName;
				stageSelector.OnSelect.AddListener(OnStageSelected);
				stageSelector.OnEnter.AddListener(OnStageItemEnter);

				Carousel.Add(stageSelector);
			}

			Carousel.SetItemInstantly(Carousel.Buttons[0]);
		}

		protected override IEnumerator Run()
		{
			// The loop ends once a stage is chosen, so Back stops working after selection.
			while (!stageSelected)
			{
				if (menuActions.Back.WasPressed)
				{
					if (BackPressed != null)
						BackPressed();
					Previous();
					break;
				}
				yield return null;
			}
		}

		private void OnStageItemEnter()
		{
			var stage = stages[Carousel.CurrentItemIndex];
			StageImage.sprite = stage.Image;
			StageImage.SetNativeSize();
			Border.sprite = stage.Border;
			Border.SetNativeSize();
			// Tints the current button's blink and both arrows with the stage's colour.
			Carousel.Buttons[Carousel.CurrentItemIndex].BlinkColor = stage.Color;
			Carousel.ArrowLeft.FlashableImage.color = stage.Color;
			Carousel.ArrowRight.FlashableImage.color = stage.Color;
		}

		private void OnStageSelected()
		{
			// Ignores repeated selects after the first, and stops navigation so the choice can't
			// change.
			if (stageSelected)
				return;
			EventSystem.current.sendNavigationEvents = false;
			EventSystem.current.SetSelectedGameObject(null);
			stageSelected = true;
			string randomSceneName = "random";

			string stageToLoad = stages[Carousel.CurrentItemIndex].SceneName;

			if (stageToLoad.ToLower() == randomSceneName)
			{
				// Picks at random from the non-random stages other than the last one chosen. If
				// none remain, it falls back to the last chosen stage. For example, with stages A,
				// B and random and A chosen last, the result is B.
				stageToLoad = stages.Where(x => x.SceneName.ToLower() != randomSceneName && x.SceneName != lastSelectedStage && !x.Locked).DefaultIfEmpty(stages.FirstOrDefault(x => x.SceneName == lastSelectedStage)).ToList().PickRandom().SceneName;
			}
			if (Game.State is GameLobby)
			{
				GameLobby.SelectedStage = stageToLoad;
				this.ExecuteAfter(StageLoadDelay, () => {
					GameLobby.Instance.CreateNextState();
				});
			}
			else if (Game.State is MatchBase)
			{
				var matchBase = Game.State as MatchBase;
				matchBase.SetRetryState(stageToLoad);
			}

			// Stored statically so the next random pick avoids repeating it.
			lastSelectedStage = stageToLoad;
			if (StageSelected != null)
				StageSelected();
		}
	}
}
