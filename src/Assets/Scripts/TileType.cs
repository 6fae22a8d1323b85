/*
 * Kinds of map tile: colliders, glass, timed and moving variants, hazards, destructibles and
 * ground.
 */
namespace WandWars
{
  public enum TileType
  {
    Collider,
    GlassCollider,
    Slow,
    Destructible,
    Lethal,
    DestructibleTreasure,
    TimedCollider,
    TimedGlassCollider,
    MovingGlassCollider,
    MovingCollider,
    Ground
  }

}
