/*
 * Each announcement scales the text up from zero, holds it, then clears it. Callers get the
 * Coroutine back, so they can yield until the announcement ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    /// <summary>
    /// The round announcer: shows "ROUND N" and "FIGHT!" for a moment each.
    /// </summary>
    public class AnnouncerController : MonoBehaviour {
        public Text Text;
        public float Duration = 0.8f;

        public Coroutine AnnounceRound(int roundNumber) {
            // AnnounceRound(3), for example, shows "ROUND 3".
            return StartCoroutine(Announce("ROUND " + roundNumber));
        }

        public Coroutine AnnounceFight() {
            return StartCoroutine(Announce("FIGHT!"));
        }

        public void Reset() {
            Text.text = "";
        }

        IEnumerator Announce(string text) {
            Text.text = text;
            yield return StartCoroutine(Text.transform.ScaleFrom(Vector3.zero, 0.3f, EaseType.BackOut));
            // Duration is counted only after the scale-in has finished.
            yield return new WaitForSeconds(Duration);
            Text.text = "";
        }
    }
}
