using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// A place in the arena where a character appears.
    /// </summary>
    public class PlayerSpawnPoint : MonoBehaviour
    {
    }
}
