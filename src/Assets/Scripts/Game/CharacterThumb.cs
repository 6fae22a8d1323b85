/*
 * Shows one character's thumbnail, or the locked sprite for characters locked in the campaign, and
 * plays a short scale bounce when Interact is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


namespace WandWars
{
    // Sits on the character thumbnails, and has a public image to be set to a specific sprite
    public class CharacterThumb : MonoBehaviour
    {
        public Image ThumbImage;
        public Sprite LockedSprite;
        public float ScaleDuration;
        public Vector3 InteractionScale;
        public EaseType ScaleEaseType;

        public Character Character { get; private set; }

        public void SetCharacter(Character character)
        {
            this.Character = character;
            ThumbImage.sprite = this.Character.LockedInCampaign ? LockedSprite : this.Character.HUDPortrait;
            ThumbImage.SetNativeSize();
        }
        public Coroutine Interact()
        {
            // Cancels a bounce that is still running, so repeated calls restart it.
            StopAllCoroutines();
            return StartCoroutine(InteractAsync());
        }

        IEnumerator InteractAsync()
        {
            // Resets to normal size first, so a bounce that was cut off never leaves the thumb at
            // a partial scale.
            transform.localScale = Vector3.one;
            yield return StartCoroutine(transform.ScaleFrom(InteractionScale, ScaleDuration, ScaleEaseType));
        }
    }
}
