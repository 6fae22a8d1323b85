/*
 * Outcome of a path search: none, goal found, not reached, or unreachable start or goal.
 */
namespace WandWars
{
  public enum PathfindingResultType
  {
    None,
    GoalFound,
    GoalNotReached,
    UnreachableStart,
    UnreachableGoal
  }
}
