/*
 * Button size for device UI: normal or small.
 */
namespace WandWars
{
  public enum UIDeviceButtonSize
  {
    Normal,
    Small
  }
}
