/*
 * Shows this object on the first Awake only; the stored flag hides it on every later one.
 */
using UnityEngine;

public class LanguageMenu : MonoBehaviour
{
    private void Awake()
    {
        if (PlayerPrefs.HasKey("_langSelected"))
            gameObject.SetActive(false);
        else
            PlayerPrefs.SetInt("_langSelected", 1);
    }
}
