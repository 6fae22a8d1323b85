/*
 * Spell with a settable owner and direction and a read-only color.
 */
using UnityEngine;

namespace WandWars
{
  public interface ISpell
  {
    SpellOwner Owner { get; set; }
    Vector2 Direction { get; set; }
    Color SpellColor { get; }
  }
}
