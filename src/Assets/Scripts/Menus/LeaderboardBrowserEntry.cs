/*
 * One leaderboard row. Enable(true) picks its background before showing it: the highlight sprite
 * when IsHighlighted is set, otherwise a random sprite from BackgroundSprites, then sizes the
 * image to that sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Staple;

namespace WandWars
{
	public class LeaderboardBrowserEntry : MonoBehaviour 
	{
		public GameObject Container;
		public Image Background;
		public Image Portrait;
		public Text Rank;
		public Text Name;
		public Text Score;
		public Text TrialNumber;
        public Sprite[] BackgroundSprites;
        public Sprite HighlightedSprite;

        public bool IsHighlighted;

        public void Enable(bool value)
        {
            if (value)
            {
                if (this.IsHighlighted)
                {
                    Background.sprite = this.HighlightedSprite;
                }
                else
                {
                    Background.sprite = this.BackgroundSprites.PickRandom();
                }

                this.Background.SetNativeSize();
            }

            // Hiding only deactivates Container and leaves the sprite unchanged.
            Container.SetActive(value);
        }
	}
}
