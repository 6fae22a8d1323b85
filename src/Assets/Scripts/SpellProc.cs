/*
 * Serializable setting for a chance to trigger a spell prefab, with its sound.
 */
using System;
using UnityEngine;


namespace WandWars
{
  [Serializable]
  public struct SpellProc
  {
    public Spell Prefab;
    public AudioClip Sound;
    public float Chance;
    public bool PerSpellProc;
  }
}
