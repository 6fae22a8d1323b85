/*
 * Player slots One to Four have the values 0 to 3, and None comes after them at 4.
 */
namespace WandWars
{
  public enum PlayerNumber
  {
    One = 0,
    Two = 1,
    Three = 2,
    Four = 3,
    None = 4
  }
}
