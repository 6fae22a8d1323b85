using UnityEngine;
using Staple;

namespace WandWars
{
    /// <summary>
    /// Puts characters and balls into the arena at its spawn points.
    /// </summary>
    public class PlayerSpawn : MonoBehaviour
    {
        public PlayerSpawnPoint[] SpawnPoints;
        public BallSpawnRuleType BallSpawnRuleType;
        public float CharacterShowDelay;

        public PlayerSpawnPoint LastUsedSpawnPoint { get; private set; }

        public GameEntity Spawn(GameObject prefab, PlayerSpawnPoint spawnPoint = null)
        {
            LastUsedSpawnPoint = spawnPoint ?? SpawnPoints.PickRandom();
            var character = Scene.InstantiateInScene(prefab, LastUsedSpawnPoint.transform.position);
            return character.GetComponent<GameEntity>();
        }

        public GameEntity SpawnCharacter(Player player, PlayerSpawnPoint spawnPoint, bool activateImmunity, bool useCanvasAnchor,
            bool hideDashCounter, bool damageModule = false)
        {
            GameEntity entity = Spawn(player.Character.Prefab, spawnPoint);
            player.AddEntity(entity);
            if (activateImmunity)
                entity.ActivateImmunity(1f);
            return entity;
        }

        /// <summary>Hands a new ball to the entity, or lays it at a spawn point when the entity is gone.</summary>
        public void SpawnBall(GameEntity entity)
        {
            var ball = Scene.InstantiateInScene(Game.GlobalResources.BallPrefab, SpawnPoints.PickRandom().transform.position);
            var wizard = entity as PlayerController;
            if (wizard && wizard.gameObject.activeInHierarchy)
                wizard.CatchSpell.Hold(ball);
        }
    }
}
