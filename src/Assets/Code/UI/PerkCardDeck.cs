/*
 * Shows a player's perk cards in a panel that fades in and out. SetPerkMetaData makes the card
 * list match the given perks, turns every card face down, and starts revealing them in order.
 * Update eases the canvas group's alpha toward Enabled each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    public class PerkCardDeck : MonoBehaviour {
        public PerkCard PerkCardPrefab;
        public float ShowSpeed = 1.0f;
        public float CardShowInterval = 0.1f;
        public Transform CardContainer;
        public Image CharacterPortrait;
        public bool Enabled;
        public AudioSourcePoolPlayer SelectionAudio;
        public AudioSourcePoolPlayer CardAppearanceAudio;

        List<PerkCard> perkCards = new List<PerkCard>();
        CanvasGroup canvasGroup;
        int selectedPerkCardIndex;

        void Awake () {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0.0f;
        }

        public void SetPerkMetaData(List<Perk> perks) {
            int length = perkCards.Count;

            for (int i = 0; i < perks.Count; i++) {
                Perk perk = perks[i];

                // Existing cards are reused before any new ones are instantiated.
                if (i < length) {
                    perkCards[i].PerkMetaData = perk.MetaData;
                }
                else {
                    var perkCard = Instantiate(PerkCardPrefab);
                    perkCard.transform.SetParent(CardContainer, false);
                    perkCard.PerkMetaData = perk.MetaData;
                    perkCards.Add(perkCard);
                }
            }

            // Surplus cards are removed from the end backwards, so RemoveAt leaves earlier indices
            // valid; for example, 5 cards and 3 perks destroy indices 4 then 3.
            for (int i = perkCards.Count - 1; i >= perks.Count; i--) {
                Destroy(perkCards[i].gameObject);
                perkCards.RemoveAt(i);
            }

            for (int i = 0; i < perkCards.Count; i++) {
                perkCards[i].SetToBackSprite();
            }

            ShowExistingCards();
        }

        public Coroutine ShowExistingCards() {
            return StartCoroutine(PlayShowEffectAsync(perkCards));
        }

        /// <summary>
        /// Each card plays its scaling effect and shows its perk image. CardShowInterval of
        /// unscaled time then passes before the next card, so the reveal also runs while the time
        /// scale is zero.
        /// </summary>
        IEnumerator PlayShowEffectAsync(List<PerkCard> cards) {
            for (int i = 0; i < cards.Count; i++) {
                var card = cards[i];
                card.ScalingEffect.Scale();

                card.Image.sprite = card.PerkMetaData.Image;

                float t = 0.0f;

                while(t < CardShowInterval) {
                    t += Time.unscaledDeltaTime;
                    yield return null;
                }
            }
        }

        public void SetPlayer(Player player) {
            // The portrait is optional; without one, SetPlayer does nothing.
            if (CharacterPortrait != null) {
                CharacterPortrait.sprite = player.Character.TrialsPortrait;
                CharacterPortrait.SetNativeSize();
            }
        }

        void Update () {
            // Also uses unscaled time: at ShowSpeed 1, a full fade from 0 to 1 takes one second.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, Enabled ? 1 : 0, Time.unscaledDeltaTime * ShowSpeed);
        }
    }
}
