/*
 * Formats a save file can be stored in, including a custom one.
 */
namespace WandWars
{
  public enum SaveFileStorageType
  {
    Binary,
    JSON,
    PlayerPrefs,
    Custom
  }
}
