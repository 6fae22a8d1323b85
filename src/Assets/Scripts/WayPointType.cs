/*
 * Kinds of waypoint, named BubbleBoss and Henrietta.
 */
namespace WandWars
{
  public enum WayPointType
  {
    BubbleBoss,
    Henrietta
  }
}
