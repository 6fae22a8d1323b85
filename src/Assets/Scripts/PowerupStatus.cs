/*
 * Flags enum of powerup states; each value is a distinct bit, so states can be combined.
 */
using System;
using UnityEngine;

namespace WandWars
{
  [Flags]
  public enum PowerupStatus
  {
    None        = 1,
    Shield      = 2,
    Haste       = 4,
    Ultimate    = 8,
    Other       = 16
  }
}
