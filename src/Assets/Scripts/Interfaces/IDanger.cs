/*
 * Describes a spell's threat: its spell, tag, predicted position and extents, as point pairs, at a
 * given time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WandWars
{
  public interface IDanger
  {
    ISpell Spell { get; }
    int SpellTag { get; }
    IEnumerable<System.Tuple<Vector2, Vector2>> GetDangerExtentsIn(float time);
    Vector2 PredictedPosition { get; }
  }
}
