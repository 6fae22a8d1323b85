/*
 * Game modes a match can be played in, including tutorial and trials.
 */
namespace WandWars
{
  public enum MatchType
  {
    Deathmatch,
    TeamDeathmatch,
    Merlinball,
    Hexout,
    TeamHexout,
    Tutorial,
    Trials
  }
}
