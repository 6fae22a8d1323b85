using UnityEngine;

namespace WandWars {
    /// <summary>
    /// A speech bubble above a character, holding its Speech text box.
    /// </summary>
    public class CharacterSpeechBubble : MonoBehaviour {
        public Speech Speech;
        public bool ClampToViewport;
        public Vector2 LargeSize = new Vector2(400f, 120f);
        public Vector3 Offset = new Vector3(0f, 1.2f, 0f);

        public void SetLargeBubbleSize() {
            ((RectTransform)transform).sizeDelta = LargeSize;
        }

        public void SetEntity(GameEntity entity) {
            transform.SetParent(entity.transform, false);
            transform.localPosition = Offset;
        }
    }
}
