/*
 * Builds a pause-menu column of MenuButtons at runtime and drives it from a MenuActions set that
 * exists only while the object is enabled. AddOption makes a button and wires its select event.
 * Highlight rewrites every label so only the chosen one carries a "> " prefix. Update turns
 * Up/Down presses into a wrapped index change and Accept into Select on the current button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WandWars {
    /// <summary>
    /// The pause menu: a column of options chosen with Up/Down and Accept from the active device while it is open.
    /// </summary>
    public class Dialog : MonoBehaviour {
        public MenuButton OptionPrefab;
        public Transform Options;

        List<MenuButton> options = new List<MenuButton>();
        /// <summary>
        /// Created in OnEnable and destroyed in OnDisable, so Update only reads it while the dialog
        /// is active.
        /// </summary>
        MenuActions menuActions;
        int selected;

        public void AddOption(string label, Action action) {
            var option = Instantiate(OptionPrefab);
            option.transform.SetParent(Options, false);
            option.Value = label;
            option.OnSelect.AddListener(() => action());
            options.Add(option);
            Highlight(selected);
        }

        public void CleanUp() {
            foreach (var option in options)
                Destroy(option.gameObject);
            options.Clear();
        }

        public void Toggle(bool show) {
            gameObject.SetActive(show);
            // Showing or hiding moves the highlight back to the first option.
            Highlight(0);
        }

        void OnEnable() {
            menuActions = new MenuActions();
            menuActions.CreateDefaultBindings();
        }

        void OnDisable() {
            menuActions.Destroy();
        }

        void Update() {
            // Down gives +1 and Up gives -1, so pressing both in the same frame cancels to 0.
            int step = (menuActions.Down.WasPressed ? 1 : 0) - (menuActions.Up.WasPressed ? 1 : 0);
            if (step != 0) {
                // Mathf.Repeat wraps the index: with 3 options, Up from 0 gives Repeat(-1, 3) = 2,
                // and Down from 2 gives 0.
                Highlight((int)Mathf.Repeat(selected + step, options.Count));
                options[selected].Enter();
            }
            else if (menuActions.Accept.WasPressed)
                options[selected].Select();
        }

        void Highlight(int index) {
            selected = index;
            for (int i = 0; i < options.Count; i++)
                options[i].ButtonText.text = (i == selected ? "> " : "") + options[i].Value;
        }
    }
}
