using UnityEngine;

// Interface for anything that can take damage
namespace WandWars
{
  public interface IDamagable
  {
    bool TakeDamage(int amount, GameObject damageSource);
    /// <summary>
    /// Lower-case name lets a MonoBehaviour satisfy this through Component.gameObject without extra
    /// code.
    /// </summary>
    GameObject gameObject { get; }
  }
}
