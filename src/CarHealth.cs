using UnityEngine;

/// <summary>
/// Health of a car that enemy fire can damage.
/// </summary>
public class CarHealth : MonoBehaviour
{
    public float health = 100;

    public void Takedamage(float damage)
    {
        health -= damage;
    }
}
