/*
 * Removes the menu tutorial once the "MenuTutorial" key exists. CompleteTutorial saves that key
 * before removing it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialMenu : MonoBehaviour {

    void Start()
    {
        if(PlayerPrefs.HasKey("MenuTutorial"))
            Destroy(gameObject);
    }

    public void CompleteTutorial()
    {
        PlayerPrefs.SetInt("MenuTutorial", 1);
        Destroy(gameObject);
    }
}
