/*
 * Provides one player's team picker on the team screen. Awake gives the box its own MenuActions
 * and the array of teams. SetPlayer must run before SetTeam, because SetTeam writes the team onto
 * Player. While Active, Update reads Left/Right from the player's own device; in CPU mode it reads
 * Up/Down from the actions passed to EnableCPUMode, and only while the EventSystem has the box
 * selected. Each real team change raises OnValueChanged.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WandWars {
    public class TeamSelectionBox : MonoBehaviour, ISelectHandler, IDeselectHandler {
        public enum SelectionState {
            Inactive,
            Active,
            CPUActive,
            CPUHovered
        }

        public Image Portrait;
        public Image TeamImage;
        public UIArrow ArrowRight;
        public UIArrow ArrowLeft;
        public float ArrowScaleSpeed = 6.0f;

        public Text CPUDifficulty;

        public UIArrow CPUArrowDown;
        public UIArrow CPUArrowUp;

        public Image Outline;
        public Color OutlineFrom;
        public Color OutlineTo;
        public float BlinkTime = 0.5f;

        public UnityEvent OnValueChanged;

        public InputDevice Device {
            get { return inputActions.Device; }
        }

        /// <summary>
        /// Stores the currently selected team
        /// </summary>
        public Team SelectedTeam { get; private set; }
        /// <summary>
        /// Stores the current index into the teamsArray.
        /// </summary>
        public int TeamIndex { get; private set; }

        public Player Player { get; private set; }
        public SelectionState State { get; private set; }

        /// <summary>
        /// Per-box actions bound to the player's device; they supply Left/Right in the Active
        /// state.
        /// </summary>
        MenuActions inputActions;
        Team[] teams;
        Vector3 initialLeftArrowScale;
        Vector3 initialRightArrowScale;
        /// <summary>
        /// Set by EnableCPUMode; Up/Down on these steer a hovered CPU box.
        /// </summary>
        MenuActions globalActions;
        Selectable selectable;

        void Awake() {
            inputActions = new MenuActions();
            inputActions.CreateDefaultBindings();
            teams = Game.GlobalResources.Teams.ToArray();
            initialLeftArrowScale = ArrowLeft.transform.localScale;
            initialRightArrowScale = ArrowRight.transform.localScale;
            selectable = GetComponent<Selectable>();
            // Non-interactable, so the EventSystem cannot select the box until EnableCPUMode
            // allows it.
            selectable.interactable = false;
        }

        // Update is called once per frame
        void Update () {
            if (State == SelectionState.Active) {
                ScaleArrow(CPUArrowDown.transform, Vector3.zero);
                ScaleArrow(CPUArrowUp.transform, Vector3.zero);

                ScaleArrow(ArrowLeft.transform, inputActions.Device == null ? Vector3.zero : initialLeftArrowScale);
                ScaleArrow(ArrowRight.transform, inputActions.Device == null ? Vector3.zero : initialRightArrowScale);

                if (inputActions.Device != null && !Player.IsBot) {
                    if (inputActions.Left.WasPressed) {
                        if (SetTeam(TeamIndex - 1)) {
                            ArrowLeft.Interact();
                        }
                    }

                    else if (inputActions.Right.WasPressed) {
                        if (SetTeam(TeamIndex + 1)) {
                            ArrowRight.Interact();
                        }
                    }
                }
            }

            else {
                ScaleArrow(ArrowLeft.transform, Vector3.zero);
                ScaleArrow(ArrowRight.transform, Vector3.zero);

                if (State == SelectionState.CPUActive || State == SelectionState.Inactive) {
                    ScaleArrow(CPUArrowDown.transform, Vector3.zero);
                    ScaleArrow(CPUArrowUp.transform, Vector3.zero);
                }

                else if (State == SelectionState.CPUHovered) {
                    Outline.color = Auto.Wave(BlinkTime, OutlineFrom, OutlineTo);
                    ScaleArrow(CPUArrowDown.transform, initialLeftArrowScale);
                    ScaleArrow(CPUArrowUp.transform, initialRightArrowScale);

                    // Up moves to the next team and Down to the previous one, mirroring Right and
                    // Left.
                    if (globalActions.Up.WasPressed) {
                        if (SetTeam(TeamIndex + 1)) {
                            CPUArrowUp.Interact();
                        }
                    }

                    else if (globalActions.Down.WasPressed) {
                        if (SetTeam(TeamIndex - 1)) {
                            CPUArrowDown.Interact();
                        }
                    }
                }
            }
        }

        void OnDestroy() {
            inputActions.Destroy();
        }

	    public void SetPlayer(Player player) {
            Player = player;

            Portrait.sprite = player.Character.Portrait;

            if (!player.IsBot) {
                // Bots get no device; Update then shrinks their team arrows to zero and ignores
                // Left/Right for them.
                inputActions.Device = player.InputDevice;
            }
            else {
                inputActions.Device = null;
            }

            if (player.IsBot) {
                CPUDifficulty.text = player.BotDifficultyName;
            }

            else {
                CPUDifficulty.text = string.Empty;
            }
        }

        public void SetState(SelectionState state) {
            State = state;

            // Every state except CPUHovered clears the outline; in CPUHovered, Update blinks it
            // between OutlineFrom and OutlineTo each frame.
            if (State != SelectionState.CPUHovered) {
                Outline.color = Color.clear;
            }
        }

        public bool SetTeam(int index) {
            // Wraps around the team array: with 4 teams, -1 becomes 3 and 4 becomes 0. Because
            // TeamIndex starts at 0, a first SetTeam(0) reports no change and raises no event.
            int prevTeamIndex = this.TeamIndex;

            // fmod doesn't work on negative numbers so we'll use math.repeat from unity
            TeamIndex = (int)Mathf.Repeat(index, teams.Length);
            SelectedTeam = teams[TeamIndex];
            Player.Team = SelectedTeam;
            TeamImage.sprite = SelectedTeam.HUDPortrait;
            bool changed = prevTeamIndex != TeamIndex;

            if(changed) {
                OnValueChanged.Invoke();
            }

            // The controller color is set even when the team is unchanged, so the initial SetTeam
            // also colors the device.
            if (!Player.IsBot && Player.InputDevice != null) {
                Player.InputDevice.SetDeviceColor(SelectedTeam.Color);
            }

            // Callers play an arrow's Interact feedback only on a real change; with a single team,
            // the result is never true.
            return changed;
        }

        void ScaleArrow(Transform t, Vector3 target) {
            // MoveTowards caps each step by vector length. At speed 6 and 60 fps each step is 0.1,
            // so growing from zero to a scale of one takes about 17 frames.
            t.localScale = Vector3.MoveTowards(t.localScale, target, ArrowScaleSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Selection changes only matter in CPU mode: losing selection drops a hovered box back to
        /// CPUActive, and OnSelect does the reverse.
        /// </summary>
        public void OnDeselect(BaseEventData eventData) {
            if(State == SelectionState.CPUHovered) {
                SetState(SelectionState.CPUActive);
            }
        }

        public void OnSelect(BaseEventData eventData) {
            if (State == SelectionState.CPUActive) {
                SetState(SelectionState.CPUHovered);
            }
        }

        /// <summary>
        /// Makes the box selectable so EventSystem navigation can hover it, and stores the caller's
        /// actions for Up/Down.
        /// </summary>
        public void EnableCPUMode(MenuActions actions) {
            selectable.interactable = true;
            globalActions = actions;
            SetState(SelectionState.CPUActive);
        }

        public void DisableCPUMode() {
            selectable.interactable = false;
            SetState(SelectionState.Inactive);
        }
    }
}
