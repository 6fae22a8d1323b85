/*
 * Selects an integer from a list of labelled options by stepping a wrapping index. Setting Value
 * jumps to the first option with that number and notifies listeners through the base class.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// List of string and int options that sets the int value of a config.
    /// Used for Number of Rounds control.
    /// </summary>
    public class IntListControl : ListControl<int>
    {
        [Serializable]
        public class Option
        {
            public string Label;
            public int Value;
        }

        public List<Option> Options;

        private Option currentOption;
        private int index;

        public override int Value
        {
            get
            {
                return currentOption.Value;
            }

            set
            {
                // find value
                currentOption = Options.FirstOrDefault(x => x.Value == value);
                // index follows currentOption so that Next and Previous continue from the chosen
                // option.
                index = Options.IndexOf(currentOption);

                NotifyValueChanged();
            }
        }

        public override string Label
        {
            get
            {
                return currentOption.Label;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // index is still zero unless Value was set earlier, so the first option shows by
            // default.
            currentOption = Options[index];
            Text.text = Label;
        }

        protected override void Next()
        {
            index++;

            // Wraps past the end: with three options, index 2 goes to 0.
            if (index > Options.Count - 1)
                index = 0;

            currentOption = Options[index];
        }

        protected override void Previous()
        {
            index--;

            if (index < 0)
                index = Options.Count - 1;

            currentOption = Options[index];
        }
    }
}
