/*
 * Handles single-player character selection for trials. Enter binds the character box to the
 * currently active device and follows device changes until Exit unsubscribes. Run lets Action3
 * open the leaderboard while the player is still choosing. Confirming in the box, or calling
 * StartGame, moves to Ready, which freezes the box and turns off UI navigation. StartGame also
 * loads a one-player challenge after StageLoadDelay.
 */
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WandWars {
    public class TrialsCharacterSelection : CharacterSelection
    {
        public enum SelectionState {
            SelectingCharacter,
            Ready
        }

        public UnityEvent OnBackWasPressed;
        public float StageLoadDelay = 0.5f;

        public GameObject HighestScoreObject;
        public Text HighestScorePoints;
        public Text HighestScoreTrialNumber;
        public LeaderboardBrowser LeaderboardBrowser;
        public MenuButton LeaderboardButton;

        public SelectionState State { get; private set; }

        bool started;
        CharacterSelectionBox box;
        CampaignDifficulty selectedDifficulty;
        CampaignSession campaignSession;

        public override void Enter () {
            base.Enter();
            LeaderboardButton.gameObject.SetActive(Game.LeaderboardAvailable);
            // The box is looked up once and cached for later visits.
            box = box ?? GetComponentInChildren<CharacterSelectionBox>();
            box.SetInputDevice(InputManager.ActiveDevice);
            box.PressedConfirm += OnPressedConfirm;
            // Subscribed on every Enter and removed in Exit, so each Enter must be matched by an
            // Exit or the handlers are added twice.
            InputManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
            SetState(SelectionState.SelectingCharacter);
        }

        public override void Exit() {
            box.PressedConfirm -= OnPressedConfirm;
            InputManager.OnActiveDeviceChanged -= OnActiveDeviceChanged;
            base.Exit();
        }

        void OnActiveDeviceChanged(InputDevice device) {
            box.SetInputDevice(device);
        }

        public void SetState(SelectionState state) {
            State = state;

            if(State == SelectionState.Ready) {
                box.SetState(CharacterSelectionBox.SelectionState.Frozen);
                EventSystem.current.SetSelectedGameObject(null);
                // With navigation off, PressedBack also refuses to leave, so Ready cannot be
                // backed out of.
                EventSystem.current.sendNavigationEvents = false;
            }
        }

        void OnPressedConfirm(CharacterSelectionBox charBox) {
            SetState(SelectionState.Ready);
        }

        protected override void PressedBack(CharacterSelectionBox box) {
            if (box.State == CharacterSelectionBox.SelectionState.Frozen || !EventSystem.current.sendNavigationEvents) {
                return;
            }
            Previous();
        }

        protected override IEnumerator Run()
        {
            while (State != SelectionState.Ready) {
                if (Game.LeaderboardAvailable && menuActions.Action3.WasPressed) {
                    box.SetState(CharacterSelectionBox.SelectionState.Frozen);
                    LeaderboardBrowser.Show();

                    // The box stays frozen while the leaderboard is open; after it closes, one
                    // frame passes before the box takes input again.
                    while (LeaderboardBrowser.Enabled) {
                        yield return null;
                    }

                    LeaderboardButton.Select();
                    yield return null;
                    box.SetState(CharacterSelectionBox.SelectionState.Active);
                }

                yield return null;
            }
        }

        public void StartGame() {
            // Returning early when already Ready keeps a repeated call from scheduling a second
            // load.
            if (State == SelectionState.Ready) {
                return;
            }

            SetState(SelectionState.Ready);
            this.ExecuteAfter(StageLoadDelay, () => {
                // Builds a one-player list from the chosen character, with the box's current
                // device as player one.
                var players = new List<Player>() { new Player(box.SelectedCharacter, PlayerNumber.One, box.Device, null, false) };

                GameLobby.Instance.SetNextState(ArcadeDirector.LoadChallenge(players, true));
            });
        }

        /// <summary>
        /// Empty override: this screen sets no selected object through this call.
        /// </summary>
        public override void TrySetSelectedGameObject () { }
    }
}
