/*
 * On the first run, freezes gameplay and music by setting timeScale and pitch to 0, and records
 * "tutorialSeen" at once. Continue restores both to 1. On later runs the tutorial object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    void Awake()
    {
        if (!PlayerPrefs.HasKey("tutorialSeen"))
        {
            Time.timeScale = Singleton<FFTAnalyzer>.instance.AudioSource.pitch = 0f;
            PlayerPrefs.SetInt("tutorialSeen", 1);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Continue()
    {
        Time.timeScale = Singleton<FFTAnalyzer>.instance.AudioSource.pitch = 1f;
        Destroy(gameObject);
    }
}
