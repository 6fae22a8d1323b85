/*
 * Pops the between-round score panel in with a back-out scale tween, and shrinks it away a second
 * after Hide is called.
 */
using System.Collections;
using UnityEngine;

namespace WandWars {
    /// <summary>
    /// The scores shown between rounds: one HUDModule per player number.
    /// </summary>
    public class RoundScoreModule : MonoBehaviour {
        public HUDModule[] Modules;

        public Coroutine Show() {
            gameObject.SetActive(true);
            return StartCoroutine(transform.ScaleFrom(Vector3.zero, 0.3f, EaseType.BackOut));
        }

        public Coroutine Hide() {
            return StartCoroutine(HideAsync());
        }

        IEnumerator HideAsync() {
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(transform.ScaleTo(Vector3.zero, 0.2f));
            // Restores full scale while the object is about to be hidden, so it is not left at
            // zero size when Show next activates it.
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }
    }
}
