/*
 * Callback for objects that must react when a level is reset.
 */
namespace WandWars
{
  public interface ILevelResetHandler
  {
    void OnLevelReset();
  }
}
