/*
 * Serializable leaderboard entry: rank, score, trial number, username and character ID.
 */
using System;

namespace WandWars
{
  [Serializable]
  public struct WWRank
  {
    public int Rank;
    public float Score;
    public int TrialNumber;
    public string Username;
    public string CharacterID;
  }
}
