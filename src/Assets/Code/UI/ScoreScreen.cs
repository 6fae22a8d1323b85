/*
 * Runs the end-of-match sequence as a coroutine. It builds one score panel per player in rank
 * order, waits for their entry and crowns the winners in turn. It then shows the option dialog and
 * polls a done flag. That flag is set by the wrapped callbacks from AddMenuOption or by the stage
 * select's StageSelected callback. EnterStageSelection hides the dialog, and Back there brings it
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Staple;
using UnityEngine;

namespace WandWars {
    /// <summary>
    /// The end-of-match screen: a PlayerScorePanel per player, ranked, with a crown for the winners, then the menu options
    /// (a Dialog: Up/Down to choose, Accept to take one). Show ends when an option leaves the screen.
    /// </summary>
    public class ScoreScreen : MonoBehaviour {
        public Component Progress;
        public Transform Panels;
        public Dialog Options;
        public PlayerScorePanel PanelPrefab;
        public StageSelectPanel StageSelectPrefab;

        StageSelectPanel stageSelect;
        /// <summary>
        /// Polled by Run until an option or the stage select sets it; Run resets it at the start of
        /// each Show.
        /// </summary>
        bool done;

        public void ClearMenuOptions() {
            Options.CleanUp();
        }

        // Options without endsScreen (the campaign's) end it too, unless they opened the stage select.
        public void AddMenuOption(string label, Action action, bool endsScreen = false) {
            Options.AddOption(label, () => {
                if (action != null)
                    action();
                // Evaluated after action runs, so an action that calls EnterStageSelection leaves
                // stageSelect set and keeps the screen open unless endsScreen is true.
                done = endsScreen || stageSelect == null;
            });
        }

        public void EnterStageSelection() {
            Options.gameObject.SetActive(false);
            stageSelect = Scene.InstantiateInScene(StageSelectPrefab);
            stageSelect.StageSelected = () => done = true;
            stageSelect.BackPressed = () => {
                Destroy(stageSelect.gameObject);
                // Cleared so that options chosen after backing out end the screen again.
                stageSelect = null;
                Options.Toggle(true);
            };
            stageSelect.Enter();
        }

        public Coroutine Show(MatchBase match) {
            gameObject.SetActive(true);
            return StartCoroutine(Run(match));
        }

        IEnumerator Run(MatchBase match) {
            done = false;
            Panels.DestroyChildren();
            Options.gameObject.SetActive(false);
            // Winners come first, then players by points descending; for example, a winner with 2
            // points ranks above a non-winner with 5.
            var ranked = match.Players.OrderByDescending(match.IsPlayerWinner).ThenByDescending(p => p.Points).ToList();
            var panels = new List<PlayerScorePanel>();
            Coroutine entering = null;
            for (int i = 0; i < ranked.Count; i++) {
                var panel = Instantiate(PanelPrefab);
                panel.transform.SetParent(Panels, false);
                panel.Setup(ranked[i], i + 1, match.Config);
                panel.Points.text = ranked[i].Points.ToString();
                // Only the last panel's Enter coroutine is kept, so the wait below follows that
                // panel.
                entering = panel.Enter();
                panels.Add(panel);
            }
            yield return entering;

            // Winners form the leading run of the ranking, so the loop stops at the first
            // non-winner and crowns the winners one after another.
            for (int i = 0; i < ranked.Count && match.IsPlayerWinner(ranked[i]); i++)
                yield return panels[i].ShowCrown();

            Options.Toggle(true);
            while (!done)
                yield return null;
            Options.gameObject.SetActive(false);
        }
    }
}
