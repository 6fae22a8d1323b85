using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    /// <summary>
    /// The splash before a match: the contenders' names, shown for a moment.
    /// </summary>
    public class VersusScreen : MonoBehaviour {
        public Text Names;
        public float Duration = 2f;

        public void Prepare(MatchBase match) {
            Names.text = string.Join(" VS ", match.Players.Select(p => p.Name));
        }

        public Coroutine Show() {
            return StartCoroutine(ShowAsync());
        }

        IEnumerator ShowAsync() {
            yield return new WaitForSeconds(Duration);
            Destroy(gameObject);
        }
    }
}
