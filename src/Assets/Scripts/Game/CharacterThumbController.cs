/*
 * Fills this object with one thumbnail per campaign character, in campaign order, and moves a
 * pointer arrow toward the thumbnail of the character selected in Box. Thumbs are looked up in a
 * Character-keyed dictionary, so Box's selected character has to be one of the campaign characters
 * built here. OnCharacterChange retargets and bounces the thumb, and Update glides the arrow and
 * blends its colour each frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars
{
    public class CharacterThumbController : MonoBehaviour
    {
        public CharacterSelectionBox Box;
        public CharacterThumb ThumbPrefab;
        public Transform ArrowTransform;
        public Image Arrow;

        public float ArrowSmoothTime = 0.3f;

        private CharacterThumb targetThumb;
        private Dictionary<Character, CharacterThumb> thumbByCharacter = new Dictionary<Character, CharacterThumb>();
        private Vector3 arrowVelocity;

        /// <summary>
        /// Destroy removes the old thumbs at the end of the frame, so they still exist as children
        /// until then.
        /// </summary>
        private void Awake()
        {
            // Destroy all pre-existin thumbs
            foreach (var thumb in GetComponentsInChildren<CharacterThumb>())
                Destroy(thumb.gameObject);

            // Find thumbb prefabs and match them to their relevant characters
            var characters = Game.GlobalResources.GetCharacters(true).Where(x => x.HasCampaign).OrderBy(x => x.CampaignOrderIndex);

            foreach (var character in characters)
            {
                var thumb = Instantiate(ThumbPrefab);
                thumb.transform.SetParent(transform, false);
                thumb.SetCharacter(character);
                // Add throws if the same character appears twice.
                thumbByCharacter.Add(character, thumb);
            }

            // As the last sibling, the arrow draws over the thumbnails.
            ArrowTransform.SetAsLastSibling();  
        }

        private void OnEnable()
        {
            Box.OnCharacterChange.AddListener(OnCharacterChange);
            Box.OnCharacterChange.AddListener(OnCharacterConfirm);
        }

        private void OnDisable()
        {
            Box.OnCharacterChange.RemoveListener(OnCharacterChange);
            Box.OnCharacterChange.RemoveListener(OnCharacterConfirm);
        }

        private void Start()
        {
            // Snaps the arrow onto the first target so it does not glide in from where it was
            // placed.
            targetThumb = thumbByCharacter[Box.SelectedCharacter];
            ArrowTransform.position = targetThumb.transform.position;
        }

        private void OnCharacterChange()
        {
            targetThumb = thumbByCharacter[Box.SelectedCharacter];
            targetThumb.Interact();
        }

        private void OnCharacterConfirm()
        {
        }

        private void Update()
        {
            // SmoothDamp needs arrowVelocity kept between frames; with ArrowSmoothTime 0.3, the
            // arrow takes about that long to settle on a new thumb.
            ArrowTransform.position = Vector3.SmoothDamp(ArrowTransform.position, targetThumb.transform.position, ref arrowVelocity, ArrowSmoothTime);
            Arrow.color = Arrow.color.MoveTowardsColor(Box.SelectedCharacter.Color, Time.deltaTime * 10f);
        }
    }
}
