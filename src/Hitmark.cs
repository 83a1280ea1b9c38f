using Belderix.Mission;
using UnityEngine;

/// <summary>
/// A hit box. It hands the damage of a hit to the character it belongs to: the Health of a
/// soldier, with its hurt reaction, or a friendly soldier.
/// </summary>
public class Hitmark : MonoBehaviour
{
    public void ApplyDamage(float damage)
    {
        Health health = GetComponentInParent<Health>();
        if (health)
        {
            health.Takedamage(damage);
            health.TakedamageReact();
            return;
        }
        PlayerFriend friend = GetComponentInParent<PlayerFriend>();
        if (friend)
        {
            friend.TakeDamage(damage);
        }
    }
}
