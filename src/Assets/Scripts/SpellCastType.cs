/*
 * Separates a normal spell cast from an ultimate cast.
 */
namespace WandWars
{
  public enum SpellCastType
  {
    Normal,
    Ultimate    
  }
}
