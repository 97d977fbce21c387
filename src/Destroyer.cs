/*
 * Trigger cleanup: destroys objects tagged with Tag, and deactivates enemies on the Bounds layer
 * instead of destroying them.
 */
using UnityEngine;


public class Destroyer : MonoBehaviour
{

    public string Tag;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(this.Tag))
        {
            Destroy(other.gameObject);
        }
        else if (other.CompareTag("Enemy") && other.gameObject.layer == LayerMask.NameToLayer("Bounds"))
        {
            other.gameObject.SetActive(false);
        }
    }
}
