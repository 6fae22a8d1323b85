/*
 * A perk card's image, which SetToBackSprite swaps to the card back, along with the perk data and
 * scaling effect the card carries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WandWars {
    public class PerkCard : MonoBehaviour {
        public Image Image;
        public Sprite BackSprite;
        public ScalingEffect ScalingEffect;

        public PerkMetaData PerkMetaData { get; set; }

        public void SetToBackSprite() {
            Image.sprite = BackSprite;
        }
    }
}
