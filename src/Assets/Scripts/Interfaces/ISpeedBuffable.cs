/*
 * Object whose speed buff can be read and set, plus its transform.
 */
using UnityEngine;

namespace WandWars
{
  public interface ISpeedBuffable
  {
    float SpeedBuff { get; set; }
    Transform transform { get; }
  }
}
