/*
 * Types text into a UI Text one character at a time, running every coroutine on that Text's
 * MonoBehaviour. After typing, it either clears the text after a fixed wait or shows a button
 * prompt until the bound PlayerAction is pressed.
 */
using System;
using System.Collections;
using InControl;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    /// <summary>
    /// The text box of a speech bubble: types its text out and can wait for the button of its Action.
    /// </summary>
    [Serializable]
    public class Speech {
        public Text Text;
        public UIDeviceButton Button;
        public PlayerAction Action;
        public float LetterDelay = 0.02f;
        public float WaitDuration = 2f;

        public Coroutine Say(string text) {
            return Text.StartCoroutine(Type(text));
        }

        public Coroutine SayAndWait(string text) {
            return Text.StartCoroutine(TypeAndWait(text));
        }

        public Coroutine SayAndWaitForButton(string text) {
            return Text.StartCoroutine(TypeAndWaitForButton(text));
        }

        IEnumerator Type(string text) {
            // Starts at 1, so the first step already shows one letter; an empty string finishes at
            // once and leaves the text as it was.
            for (int i = 1; i <= text.Length; i++) {
                Text.text = text.Substring(0, i);
                yield return new WaitForSeconds(LetterDelay);
            }
        }

        IEnumerator TypeAndWait(string text) {
            yield return Type(text);
            yield return new WaitForSeconds(WaitDuration);
            Text.text = "";
        }

        IEnumerator TypeAndWaitForButton(string text) {
            yield return Type(text);
            Button.gameObject.SetActive(true);
            // Polled each frame once typing has ended and the prompt is visible, so presses made
            // during typing do not count.
            while (!Action.WasPressed)
                yield return null;
            Button.gameObject.SetActive(false);
            Text.text = "";
        }
    }
}
