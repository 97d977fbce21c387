/*
 * Toggles the active state of its own GameObject on each call.
 */
using UnityEngine;

public class ObjectAddons : MonoBehaviour
{


    public void ChangeVisibilityState()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

}
