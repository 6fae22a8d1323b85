/*
 * Fills and animates one player's row on the results screen. Setup writes the place, stats,
 * portrait and player color. Enter replays the entrance animation and returns a Coroutine to wait
 * on. ShowCrown plays a sound and pops the crown in. Awake caches the components and the banner's
 * folded size, which Enter resets to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    public class PlayerScorePanel : MonoBehaviour {

        public Text Place;
        public Image Portrait;
        public CanvasGroup StatsGroup;

        public Text Kills;
        public Text Posession;
        public Text Outs;
        public Text Points;

        public RectTransform Banner;
        public Vector2 BannerUnfoldedSize;
        public Transform Crown;

        public Color HitsColor;
        public Color OutsColor;

        public Graphic[] PlayerColorGraphics;

        public AudioClip EnterSound;
        public AudioClip CrownSound;

        RectTransform rectTransform;
        CanvasGroup canvasGroup;
        Vector2 bannerInitialSize;
        AudioSource audioSource;

        void Awake() {
            rectTransform = transform as RectTransform;
            audioSource = GetComponent<AudioSource>();
            canvasGroup = GetComponent<CanvasGroup>();
            bannerInitialSize = Banner.sizeDelta;
        }

        public void Setup(Player player, int place, MatchConfig matchConfig) {
            Place.text = PlaceToHumanString(place);

            // Merlinball reuses the columns: Kills shows goals and Outs shows kills, both in the
            // hits color.
            if (matchConfig.MatchType == MatchType.Merlinball) {
                // Switched columns
                Kills.text = WrapWithColor(player.Goals.ToString(), HitsColor);
                Outs.text = WrapWithColor(player.Kills.Count.ToString(), HitsColor);
            }
            else {
                Kills.text = WrapWithColor(player.Kills.Count.ToString(), HitsColor);
                Outs.text = WrapWithColor(player.Deaths.ToString(), OutsColor);
            }

            // Out-based match types show HexAccuracy in the possession column, and the others show
            // possession. Either fraction is shown as a whole percent; for example, 0.456 becomes
            // 46%.
            if(matchConfig.MatchType.IsOutBased()) {
                Posession.text = Mathf.RoundToInt(player.HexAccuracy * 100) + "%";
            }
            else {
                Posession.text = Mathf.RoundToInt(player.PosessionNormalized * 100) + "%";
            }

            Portrait.sprite = player.Character.HUDPortrait;
            Portrait.SetNativeSize();

            for (int i = 0; i < PlayerColorGraphics.Length; i++) {
                PlayerColorGraphics[i].color = player.Color;
            }

            // The crown stays hidden until ShowCrown scales it up.
            Crown.localScale = Vector3.zero;
        }

        public Coroutine ShowCrown() {
            audioSource.PlayOneShot(CrownSound);
            return StartCoroutine(Auto.ScaleTo(Crown, Vector3.one, 0.5f, EaseType.BackOut));
        }
        
        public Coroutine Enter() {
            // Stopping all coroutines first keeps a repeated Enter from running alongside earlier
            // tweens, including a crown animation in progress.
            StopAllCoroutines();
            return StartCoroutine(EnterAsync());
        }

        IEnumerator EnterAsync() {
            var initialPosition = rectTransform.anchoredPosition;

            Banner.sizeDelta = bannerInitialSize;

            StatsGroup.alpha = 0.0f;
            canvasGroup.alpha = 0.0f;

            // Timeline after this 0.5 s wait: the fade-in takes 0.2 s, the slide in from 25 units
            // right takes 0.4 s, and the banner unfolds over 0.6 s. The sound plays at 0.3 s, the
            // stats fade from 0.7 to 1.4 s, and the elastic banner scale runs to 1.2 s.
            yield return new WaitForSeconds(0.5f);

            this.ExecuteAfter(0.3f, () => {
                audioSource.PlayOneShot(EnterSound);
            });

            StartCoroutine(Auto.Float(0.0f, 1.0f, 0.2f, (val) => {
                canvasGroup.alpha = val;
            }, EaseType.QuadOut));

            Banner.localScale = new Vector3(0.6f, 1.0f, 1.0f);

            Vector2 startPosition = new Vector2(initialPosition.x + 25.0f, initialPosition.y);
            StartCoroutine(Auto.Vector2(startPosition, initialPosition, 0.4f, (val) => {
                rectTransform.anchoredPosition = val;
            }, EaseType.BackOut));
            
            this.ExecuteAfter(0.7f, () => {
                StartCoroutine(Auto.Float(0.0f, 1.0f, 0.7f, (val) => {
                    StatsGroup.alpha = val;
                }, EaseType.QuadOut));
            });

            StartCoroutine(Auto.ScaleTo(Banner, Vector3.one, 1.2f, EaseType.ElasticOut));

            Banner.sizeDelta = bannerInitialSize;

            // Only the unfold is awaited, so the Coroutine returned by Enter finishes about 1.1 s
            // after the call while the stats fade and elastic scale may still be running.
            yield return StartCoroutine(Auto.Vector2(bannerInitialSize, BannerUnfoldedSize, 0.6f, (val) => {
                Banner.sizeDelta = val;
            }, EaseType.BackOut));
        }

        string PlaceToHumanString(int place) {
            string placeString = place.ToString();

            // Places 1 to 4 get an ordinal suffix, for example 2 becomes "2nd"; any other value is
            // returned as the bare number.
            if (place == 1) {
                placeString += "st";
            }
            else if (place == 2) {
                placeString += "nd";
            }
            else if (place == 3) {
                placeString += "rd";
            }
            else if (place == 4) {
                placeString += "th";
            }

            return placeString;
        }

        string WrapWithColor(string s, Color color) {
            // Wraps the text in a Unity rich-text color tag built from the color's hex form.
            return "<color=" + color.ToHex() + ">" + s + "</color>";
        }
    }
}
