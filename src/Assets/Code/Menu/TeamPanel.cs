/*
 * Runs the team selection screen. Enter builds one TeamSelectionBox per lobby player under
 * Container and restores each player's saved team from Game.UISettings. It also listens for team
 * changes to decide whether the match can start. Run drives the screen every frame: Back returns
 * to the previous panel, Action3 (only with bots present) enters a CPU setup mode where only bot
 * boxes take input, and Accept (only when ready) saves the teams and moves on. Team indices are
 * written back to UISettings on Accept and on Exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars {
    public class TeamPanel : Panel {

        public TeamSelectionBox TeamBoxPrefab;

        public Transform Container;
        public MenuButton ReadyButton;

        public MenuButton CPUSetupEnter;
        public MenuButton CPUSetupBack;

        public Sprite[] CPUPortraits;

        /// <summary>
        /// One box per lobby player, in GameLobby.Players order; the same index is used into
        /// TeamSelectionIndeces and CPUPortraits.
        /// </summary>
        private List<TeamSelectionBox> boxes = new List<TeamSelectionBox>();
        private bool ready;
        private bool hasBots;

        public override void Enter()
        {
            base.Enter();

            hasBots = false;
            ready = true;

            ReadyButton.Enter();

            Container.DestroyChildren();
            boxes.Clear();

            for (int i = 0; i < GameLobby.Players.Count; i++) {
                var box = Instantiate(TeamBoxPrefab);
                box.transform.SetParent(Container, false);
                box.SetPlayer(GameLobby.Players[i]);
                box.SetState(TeamSelectionBox.SelectionState.Active);

                if (box.Player.IsBot) {
                    hasBots = true;
                    // CPU portraits are indexed by lobby slot, not by bot count, so CPUPortraits
                    // needs an entry for every slot a bot can occupy.
                    box.Portrait.sprite = CPUPortraits[i];
                }

                box.SetTeam(Game.UISettings.TeamSelectionIndeces[i]);
                // The listener is attached after SetTeam, so the initial team assignment raises no
                // callback; the explicit call after the loop computes ready once all boxes exist.
                box.OnValueChanged.AddListener(OnBoxValueChanged);
                boxes.Add(box);
            }
            OnBoxValueChanged();
        }

        public override void Exit() {
            base.Exit();

            for (int i = 0; i < boxes.Count; i++) {
                var box = boxes[i];
                Game.UISettings.TeamSelectionIndeces[i] = box.TeamIndex;
                box.OnValueChanged.RemoveListener(OnBoxValueChanged);
            }
        }

        protected override IEnumerator Run()
        {
            ReadyButton.Highlight();
            CPUSetupEnter.gameObject.SetActive(hasBots);

            while(true) {
                // Scaling to zero hides the ready button without deactivating it.
                ReadyButton.transform.localScale = ready ? Vector3.one : Vector3.zero;

                if(menuActions.Back.WasPressed) {
                    for (int i = 0; i < boxes.Count; i++) {
                        var box = boxes[i];

                        // Restores the controller color to the character's, undoing the team color
                        // that SetTeam applied to the device.
                        if(box.Device != null && !box.Player.IsBot) {
                            box.Device.SetDeviceColor(box.Player.Character);
                        }
                    }

                    Previous();
                }

                else if (hasBots && menuActions.Action3.WasPressed) {
                    ReadyButton.gameObject.SetActive(false);
                    CPUSetupEnter.gameObject.SetActive(false);
                    CPUSetupBack.gameObject.SetActive(true);
                    CPUSetupBack.Select();

                    // Ends as the smaller of 3 and the lowest bot index; for example, bots in
                    // slots 1 and 2 give 1.
                    int firstSelectedIndex = 3;

                    for (int i = 0; i < boxes.Count; i++) {
                        var box = boxes[i];

                        if (box.Player.IsBot) {
                            firstSelectedIndex = Mathf.Min(i, firstSelectedIndex);
                            box.EnableCPUMode(menuActions);
                        }

                        else {
                            box.SetState(TeamSelectionBox.SelectionState.Inactive);
                        }
                    }

                    EventSystem.current.SetSelectedGameObject(boxes[firstSelectedIndex].gameObject);

                    // don't detect a back press on entering the cpu setup
                    yield return null;

                    // Stays here until Back is pressed; meanwhile the bot boxes handle their own
                    // selection and Up/Down team changes through the shared menuActions.
                    while (true) {
                        if (menuActions.Back.WasPressed) {
                            break;
                        }
                        yield return null;
                    }

                    foreach (var box in boxes) {
                        if(box.Player.IsBot) {
                            box.DisableCPUMode();
                        }

                        box.SetState(TeamSelectionBox.SelectionState.Active);
                    }

                    // After restoring, the loop reaches the yield at its end before it checks Back
                    // again, so the press that closed CPU setup does not also leave the panel.
                    ReadyButton.gameObject.SetActive(true);
                    CPUSetupBack.gameObject.SetActive(false);
                    CPUSetupEnter.gameObject.SetActive(true);
                    CPUSetupEnter.Select();
                }

                else if (ready && menuActions.Accept.WasPressed) {
                    for (int i = 0; i < boxes.Count; i++) {
                        var box = boxes[i];
                        Game.UISettings.TeamSelectionIndeces[i] = box.TeamIndex;
                        box.SetState(TeamSelectionBox.SelectionState.Inactive);
                    }

                    ReadyButton.Select();

                    // Merlinball skips the next panel: after a 0.4 s pause the lobby creates its
                    // next state and this coroutine ends.
                    if(GameLobby.MatchConfig.MatchType == MatchType.Merlinball) {
                        yield return new WaitForSeconds(0.4f);
                        GameLobby.Instance.CreateNextState();
                        yield break;
                    }

                    else {
                        Next();
                    }
                }

                yield return null;
            }
        }

        void OnBoxValueChanged()
        {
            // Counts distinct team indices. For example, teams 0,0,1 give two groups and ready;
            // 2,2,2 give one group and not ready; no boxes give not ready.
            ready = boxes.GroupBy(x => x.TeamIndex)
                .Select(x => x.First())
                .Count() > 1;
        }
    }
}
