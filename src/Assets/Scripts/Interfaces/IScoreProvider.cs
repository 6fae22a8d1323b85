/*
 * Scoring participant with a name, a FractionInt score, a color, HUD and large portraits, a player
 * list, and Reset.
 */
using Staple;
using System.Collections.Generic;
using UnityEngine;

namespace WandWars
{
  public interface IScoreProvider
  {
    string Name { get; }
    FractionInt Score { get; }
    Color Color { get; }

    Sprite HUDPortrait { get; }
    Sprite BigPortrait { get; }

    void Reset();
    IEnumerable<Player> PlayerList { get; }
  }
}
