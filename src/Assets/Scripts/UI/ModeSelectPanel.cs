/*
 * Match setup panel with carousels for game mode, score limit and ruleset. Start seeds each
 * carousel from GameLobby.MatchConfig and keeps MatchType in step with the mode carousel. Only one
 * of the two score-limit carousels shows at a time: one for out-based modes, the other for the
 * rest. Run waits for menu input. Accept writes the chosen loadout and score limit into the
 * config, then moves on to the team panel or the panel set in the inspector. Action3 opens the
 * loadout editor for a custom ruleset.
 */
namespace WandWars
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using InControl;
	using Staple;
	
	public class ModeSelectPanel: Panel
	{
		public RectTransformCarousel ModeCarousel;
		public RectTransformCarousel MatchLengthCarousel;
		public RectTransformCarousel HexoutLengthCarousel;
		public RectTransformCarousel RulesetCarousel;
		public MenuButton RulesetButtonPrefab;
		public MenuButton PlayButton;
		public Panel TeamPanel;
		public LoadoutPanel LoadoutPanel;
		public MenuButton LoadoutButton;
		public MenuButton LoadoutBackButton;

		private Panel nonTeamPanel;

		protected override void Awake()
		{
			base.Awake();
			// Keeps the inspector's NextPanel, because Run overwrites NextPanel with TeamPanel for
			// team modes and needs this to switch back.
			nonTeamPanel = NextPanel;
		}
		
		public override void Enter()
		{
			// Set before base.Enter, which moves the selection onto a child control.
			MenuButton.DisableNextEnterSound = true;
			base.Enter();
		}

		void Start()
		{
			// Set defaults from current game settings

			string matchTypeString = GameLobby.MatchConfig.MatchType.ToHumanName().ToLower();
			// Buttons are matched by lowercased label against the mode's human name.
			ModeCarousel.SetItemInstantly(ModeCarousel.Buttons.FirstOrDefault(x => x.ButtonText.text.ToLower() == matchTypeString));
	
			ModeCarousel.ValueChanged += (string val) =>
			{
				GameLobby.MatchConfig.MatchType = GameLobby.MatchConfig.MatchType.FromHumanName(val);
				UpdateMatchLengthControls();
			};

			string matchLength = GameLobby.MatchConfig.ScoreLimit.ToString();

			// Both carousels are seeded from the same ScoreLimit text. When no label matches, the
			// second button (index 1) is used, e.g. a limit of 7 against labels 3, 5, 10 selects
			// 5.
			MenuButton item = HexoutLengthCarousel.Buttons.FirstOrDefault(x => x.ButtonText.text.ToLower() == matchLength.ToLower());
			if (item == null)
				item = HexoutLengthCarousel.Buttons[1];
			HexoutLengthCarousel.SetItemInstantly(item);

			item = MatchLengthCarousel.Buttons.FirstOrDefault(x => x.ButtonText.text.ToLower() == matchLength.ToLower());
			if (item == null)
				item = MatchLengthCarousel.Buttons[1];
			MatchLengthCarousel.SetItemInstantly(item);
			UpdateMatchLengthControls();

			RulesetCarousel.Clear();
			// Carousel index 0 is always the built-in ruleset, so carousel index i holds
			// Game.UISettings.Loadouts[i - 1].
			var loadouts = new List<Loadout>
			{
				new Loadout { Name = "Merlin's Rules" }
			};
			loadouts.AddRange(Game.UISettings.Loadouts);

			for (int i = 0; i < loadouts.Count; i++)
			{
				Loadout loadout = loadouts[i];
				// Custom entries are named by position: "Custom Rules 1", "Custom Rules 2" and so
				// on.
				if (i > 0)
					loadout.Name = "Custom Rules " + i;

				MenuButton ruleButton = Instantiate(RulesetButtonPrefab);
				ruleButton.ButtonText.text = loadout.Name;
				ruleButton.OnEnter.AddListener(OnRuleEnter);
				LoadoutCharacter loadoutCharacter = ruleButton.GetComponent<LoadoutCharacter>();
				loadoutCharacter.CharacterName = "referee";
				// Referee looks cycle in threes: i = 0 gives "referee", 1 gives "referee1", 2
				// gives "referee2", 3 gives "referee" again.
				int variant = i % 3;
				if (variant > 0)
					loadoutCharacter.CharacterName += variant;
				RulesetCarousel.Add(ruleButton);
				loadoutCharacter.Create(loadout);
				// Each referee starts hidden; OnRuleEnter shows only the one for the current item.
				loadoutCharacter.PlayerController.gameObject.SetActive(false);
				ruleButton.Value = loadoutCharacter;
			}

			// Clamps the saved index into range, e.g. a stored 5 with three rulesets becomes 2.
			Game.UISettings.CurrentLoadoutIndex = Mathf.Clamp(Game.UISettings.CurrentLoadoutIndex, 0, loadouts.Count - 1);
			RulesetCarousel.SetItemInstantly(RulesetCarousel.Buttons[Game.UISettings.CurrentLoadoutIndex]);
		}

		private void OnRuleEnter()
		{
			// Shows the current referee, hides the one left behind and saves the index. The
			// loadout button appears only for custom rulesets (index above 0).
			var referee = RulesetCarousel.CurrentItem.Value as LoadoutCharacter;
			referee.PlayerController.gameObject.SetActive(true);

			if (RulesetCarousel.PreviousItem != null)
			{
				var previousReferee = RulesetCarousel.PreviousItem.Value as LoadoutCharacter;
				previousReferee.PlayerController.gameObject.SetActive(false);
			}

			Game.UISettings.CurrentLoadoutIndex = RulesetCarousel.CurrentItemIndex;
			LoadoutButton.gameObject.SetActive(RulesetCarousel.CurrentItemIndex != 0);
		}

		private void UpdateMatchLengthControls()
		{
			if (GameLobby.MatchConfig.MatchType.IsOutBased())
			{
				MatchLengthCarousel.gameObject.SetActive(false);
				HexoutLengthCarousel.gameObject.SetActive(true);
			}
			else
			{
				MatchLengthCarousel.gameObject.SetActive(true);
				HexoutLengthCarousel.gameObject.SetActive(false);
			}
		}

		protected override IEnumerator Run()
		{
			PlayButton.Highlight();

			while (true)
			{
				if (menuActions.Back.WasPressed)
				{
					Previous();
				}

				else if (menuActions.Accept.WasPressed)
				{
					// Labels go through int.Parse, so every score-limit button label must be plain
					// integer text.
					GameLobby.MatchConfig.Loadout = (RulesetCarousel.CurrentItem.Value as LoadoutCharacter).CurrentLoadout;
					if (GameLobby.MatchConfig.MatchType.IsOutBased())
					{
						GameLobby.MatchConfig.ScoreLimit = int.Parse(HexoutLengthCarousel.CurrentItem.ButtonText.text);
					}
					else
					{
						GameLobby.MatchConfig.ScoreLimit = int.Parse(MatchLengthCarousel.CurrentItem.ButtonText.text);
					}
					// Team modes route through TeamPanel; others go back to the panel captured in
					// Awake.
					if (GameLobby.MatchConfig.MatchType.IsTeam())
					{
						NextPanel = TeamPanel;
					}
					else
					{
						NextPanel = nonTeamPanel;
					}

					PlayButton.Select();
					Next();
				}
				else if (menuActions.Action3.WasPressed && RulesetCarousel.CurrentItemIndex > 0)
				{
					// Show custom loadout editor
					LoadoutButton.gameObject.SetActive(false);
					LoadoutBackButton.gameObject.SetActive(true);
					LoadoutBackButton.Select();
					PlayButton.gameObject.SetActive(false);
					// Remembers the focused carousel so focus returns to it once the editor
					// closes.
					var selectedCarousel = EventSystem.current.currentSelectedGameObject;
					canvasGroup.interactable = false;
					DeselectAll();

					// Pauses this loop until the editor finishes; OnLoadoutBackPressed restores
					// the loadout and play buttons.
					yield return LoadoutPanel.Show(menuActions, RulesetCarousel.CurrentItem.GetComponent<LoadoutCharacter>(), OnLoadoutBackPressed);
					var referee = RulesetCarousel.CurrentItem.Value as LoadoutCharacter;
					// Shrinks the speech bubble to 0.05 scale before the referee says a random
					// line from its list.
					referee.PlayerController.SpeechBubble.transform.localScale = Vector3.one * 0.05f;
					referee.PlayerController.SpeechBubble.Speech.Say(referee.ShitToSay.PickRandom());

					canvasGroup.interactable = true;
					EventSystem.current.SetSelectedGameObject(selectedCarousel);
				}
				yield return null;
			}
		}

		private void DeselectAll()
		{
			ModeCarousel.Deselect();
			MatchLengthCarousel.Deselect();
			HexoutLengthCarousel.Deselect();
			RulesetCarousel.Deselect();
		}

		private void OnLoadoutBackPressed()
		{
			LoadoutBackButton.gameObject.SetActive(false);
			LoadoutButton.gameObject.SetActive(true);
			LoadoutButton.Select();
			PlayButton.gameObject.SetActive(true);
			PlayButton.Highlight();
		}
	}
}
