using UnityEngine;

namespace WandWars {
    /// <summary>
    /// The Hexout score bar: one HUDModule per player number, always on screen.
    /// </summary>
    public class HexoutHud : MonoBehaviour {
        public HUDModule[] Modules;
    }
}
