/*
 * Callback for objects that must react when a level starts.
 */
namespace WandWars
{
  public interface ILevelStartHandler
  {
    void OnLevelStart();
  }
}
