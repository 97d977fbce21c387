/*
 * When this object is destroyed, its whole hierarchy root is destroyed too.
 */
using UnityEngine;

public class LaserBossRedirect : MonoBehaviour
{
    private void OnDestroy()
    {
        Destroy(transform.root.gameObject);
    }
}
