/*
 * Registers itself as the scene's level on Awake and caches its spawn and power-up spawners in
 * static properties. Start handlers go into a static list that outlives the scene. StartLevel
 * first drops destroyed Unity objects from that list, then calls the rest, while ResetLevel asks
 * components under the level itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// The arena of the loaded scene: its player spawn and power-up spawners, and the handlers told when a round starts.
    /// </summary>
    public class Level : MonoBehaviour
    {
        static List<ILevelStartHandler> startHandlers = new List<ILevelStartHandler>();

        public static Level Instance { get; private set; }
        public static PlayerSpawn PlayerSpawn { get; private set; }
        public static Component[] PowerupSpawners { get; private set; } = new Component[0];

        public bool NoMusic;
        public AudioClip Track;
        public bool EnableCustomSpawnList;
        public List<WeightedItem> CustomSpawnList = new List<WeightedItem>();

        void Awake()
        {
            Instance = this;
            PlayerSpawn = GetComponentInChildren<PlayerSpawn>();
            PowerupSpawners = GetComponentsInChildren<PowerupSpawner>(true);
        }

        public static void AddStartHandler(ILevelStartHandler handler)
        {
            startHandlers.Add(handler);
        }

        public static void StartLevel()
        {
            // The Unity null check removes handlers whose objects were destroyed, such as those
            // from an earlier scene; handlers that are not Unity objects stay.
            startHandlers.RemoveAll(x => x is Object o && !o);
            // Iterates a copy so a handler can register another one without breaking the loop.
            foreach (var handler in startHandlers.ToArray())
                handler.OnLevelStart();
        }

        public static void ResetLevel()
        {
            foreach (var handler in Instance.GetComponentsInChildren<ILevelResetHandler>(true))
                handler.OnLevelReset();
        }
    }
}
