/*
 * Removes a broken asteroid fragment once it enters a Junk-tagged trigger.
 */
using UnityEngine;

public class MenuAsteoridPart : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Junk"))
        {
            Destroy(gameObject);
        }
    }

}
