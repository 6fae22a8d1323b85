/*
 * Powerup kinds, with bit-valued members, and how each powerup is triggered: instantly, on damage,
 * by the player, or aimed by the player.
 */
namespace WandWars
{
  public enum PowerupType
  {
    Global    = 1,
    Shield    = 2,
    Haste     = 4,
    Ultimate  = 8,
    Other     = 16,
    SpellCard = 32
  }

  public enum PowerupUseType
  {
    Instant,
    DamageActivated,
    PlayerActivated,
    PlayerAimed
  }
}
