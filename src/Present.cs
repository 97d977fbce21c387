/*
 * A collectible present that, on contact with the Player-tagged collider, sets GameManager's
 * collected flag, plays the collection sound and destroys itself.
 */
using UnityEngine;



public class Present : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameManager.Instance.IsPresentCollected = true;
            AudioManager.Instance.Collection();
            Destroy(gameObject);
        }
    }
}
