using System.Collections;
using Staple;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    /// <summary>
    /// A score in the HUD: the name and the shown score of a player or team, brought up to date by IncrementScore.
    /// </summary>
    public class HUDModule : MonoBehaviour {
        public Text Name;
        public PlayerScoreDisplay ScoreDisplay;

        IScoreProvider scoreProvider;

        public void SetScoreProvider(IScoreProvider scoreProvider) {
            this.scoreProvider = scoreProvider;
            gameObject.SetActive(true);
            Name.text = scoreProvider.Name;
            ScoreDisplay.Score = new FractionInt(scoreProvider.Score.Value);
        }

        public Coroutine IncrementScore() {
            if (ScoreDisplay.Score.Value == scoreProvider.Score.Value)
                return null;
            ScoreDisplay.Score.Value = scoreProvider.Score.Value;
            return StartCoroutine(Wait());
        }

        IEnumerator Wait() {
            yield return new WaitForSeconds(0.5f);
        }
    }
}
