using UnityEngine;

namespace WandWars {
    /// <summary>
    /// Pops its object to PopScale, then eases it back to its normal size.
    /// </summary>
    public class ScalingEffect : MonoBehaviour {
        public float PopScale = 1.2f;
        public float Speed = 2f;

        public void Scale() {
            transform.localScale = Vector3.one * PopScale;
        }

        void Update() {
            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, Time.unscaledDeltaTime * Speed);
        }
    }
}
