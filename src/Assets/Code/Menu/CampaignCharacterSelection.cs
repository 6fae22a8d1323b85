/*
 * Awake subscribes to the box, Enter refreshes the label, and the Run loop toggles the value. All
 * three share the difficulty field, so the difficulty shown is the one passed to LoadCampaign.
 */
using System.Collections;
using UnityEngine.UI;

namespace WandWars {
    /// <summary>
    /// The campaign's character select: one box of campaign characters. Up or Down switches the difficulty;
    /// confirming a character starts its campaign with the box's device.
    /// </summary>
    public class CampaignCharacterSelection : CharacterSelection {
        public Text DifficultyText;
        public float StageLoadDelay = 0.5f;

        /// <summary>
        /// Starts at the enum's default value and is kept when the panel is entered again.
        /// </summary>
        CampaignDifficulty difficulty;

        protected override void Awake() {
            base.Awake();
            // Only the first CharacterSelectionBox found among the children is subscribed.
            GetComponentInChildren<CharacterSelectionBox>().PressedConfirm += StartCampaign;
        }

        public override void Enter() {
            base.Enter();
            DifficultyText.text = difficulty.ToString();
        }

        void StartCampaign(CharacterSelectionBox box) {
            // The box freezes at once, but the state change waits StageLoadDelay, which is 0.5 by
            // default.
            box.SetState(CharacterSelectionBox.SelectionState.Frozen);
            this.ExecuteAfter(StageLoadDelay, () =>
                GameLobby.Instance.SetNextState(CampaignDirector.LoadCampaign(box.SelectedCharacter.ShortName, difficulty, box.Device)));
        }

        protected override IEnumerator Run() {
            while (true) {
                if (menuActions.Up.WasPressed || menuActions.Down.WasPressed) {
                    // Either key toggles: Normal becomes Legendary, and any other value becomes
                    // Normal.
                    difficulty = difficulty == CampaignDifficulty.Normal ? CampaignDifficulty.Legendary : CampaignDifficulty.Normal;
                    DifficultyText.text = difficulty.ToString();
                }
                yield return null;
            }
        }
    }
}
