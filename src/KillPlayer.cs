/*
 * Deals Damage to the ship whenever a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour
{
    public int Damage = 500;
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            Ship.instance.Damage(Damage);
    }
}
