/*
 * Character selection for the tutorial; StartTutorial moves the lobby to its next state after a
 * delay.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars {
    public class TutorialCharacterSelection : CharacterSelection
    {
        public float StageLoadDelay = 0.5f;

        bool started;

        public void StartTutorial () {
            if(started) {
                return;
            }

            // Set before scheduling, so repeated calls during the delay return early.
            started = true;

            this.ExecuteAfter(StageLoadDelay, () => {
                GameLobby.Instance.CreateNextState();
            });
        }
    }
}
