/*
 * Category of an unlockable: an item, a level or a character.
 */
namespace WandWars
{
  public enum UnlockType
  {
    Item,
    Level,
    Character
  }
}
