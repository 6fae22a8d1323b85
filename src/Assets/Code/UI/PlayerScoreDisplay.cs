/*
 * Shows a player's score and pops the display whenever the score changes. Assigning Score moves
 * the change subscription from the old value to the new one and refreshes at once; each later
 * change runs UpdateScore.
 */
using Staple;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    public class PlayerScoreDisplay : MonoBehaviour {
        public Text Text;
        public Sprite ZeroScoreSprite;
        public ImageUVAnimator ShineComponent;

        public FractionInt Score {
            get { return _score; }
            set {
                if (_score != null) {
                    _score.PropertyChanged -= _score_PropertyChanged;
                }

                _score = value;

                // A null score only drops the old subscription; the display keeps its last value.
                if (_score != null) {
                    _score.PropertyChanged += _score_PropertyChanged;
                    UpdateScore();
                }
            }
        }
        public bool ShowXAt0 { get; set; }

        FractionInt _score;
        bool _showXAt0;
        Vector3 startingScale;
        RoutineSequence popEffect;
        RoutineSequence textPopEffect;
        Routine shine;
        Image image;
        Sprite startingSprite;
        float effectScale = 1.4f;
        float textEffectScale = 3.5f;
        
        public void SetColor(Color color) {
        }

        void Awake() {
            image = GetComponent<Image>();
            startingSprite = image.sprite;
            startingScale = transform.localScale;
        }
        
        void _score_PropertyChanged(string valName, int val) {
            UpdateScore();
        }

        void UpdateScore() {
            Text.text = Score.Value.ToString();

            // With ShowXAt0, a zero or negative score shows ZeroScoreSprite instead of a number,
            // and only the whole display pops.
            if(ShowXAt0 && Score.Value <= 0) {
                image.sprite = ZeroScoreSprite;
                Text.text = string.Empty;
            }

            else {
                image.sprite = startingSprite;

                // A running pop is stopped before a new one starts, so quick successive changes
                // restart the effect instead of stacking it.
                if(textPopEffect != null) {
                    textPopEffect.Stop();
                }

                // The number jumps to 3.5 times its size in 0.1 s, then eases back over 0.5 s.
                textPopEffect = new RoutineSequence(this,
                    Auto.ScaleTo(Text.transform, new Vector3(textEffectScale, textEffectScale, textEffectScale), 0.1f),
                    Auto.ScaleTo(Text.transform, startingScale, 0.5f, EaseType.BackOut));
                textPopEffect.Start();
            }

            if (popEffect != null) {
                popEffect.Stop();
            }

            // The whole display grows to 1.4 over 0.2 s and settles back over 0.3 s.
            popEffect = new RoutineSequence(this,
                Auto.ScaleTo(transform, new Vector3(effectScale, effectScale, effectScale), 0.2f),
                Auto.ScaleTo(transform, startingScale, 0.3f, EaseType.BackOut));
            popEffect.Start();
        }
    }
}
