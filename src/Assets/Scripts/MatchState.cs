namespace WandWars
{
  public enum MatchState
  {
    InProgress,    // In match
    ScoreScreen,   // Between matches
  }
}
