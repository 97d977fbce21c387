/*
 * On Awake, fixes the frame rate, loads saved player data or builds a starting profile, saves it
 * at once, then activates Play Games and starts sign-in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class GoogleAPIHelper : Singleton<GoogleAPIHelper>
{

    public PlayerData ActualUserData;

    public override void Awake()
    {
        base.Awake();
        // vSyncCount must be 0 for targetFrameRate to take effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        ActualUserData = DataSerializer.LoadData();
        if (ActualUserData == null)
        {
            ActualUserData = new PlayerData(5000L);
            ActualUserData.AddItem("Respawn Token", 2);
            ActualUserData.AddItem("Basic Fighter");
            PlayerPrefs.SetInt("bloomEnabled", 0);
        }

        // Saving right after loading writes the file even on the first run.
        Save();

        PlayGamesPlatform.Activate();
        ConnectToGoogleServices();
    }

    public void Save()
    {
        DataSerializer.WriteData(ActualUserData);
    }
    public bool ConnectToGoogleServices()
    {
        if (!IsConnectedToGoogleServices)
            Social.localUser.Authenticate((bool success) =>
            {
                IsConnectedToGoogleServices = success;
            });
        // Authenticate reports through the callback, so this can return the state from before the
        // callback runs.
        return IsConnectedToGoogleServices;
    }

    public bool IsConnectedToGoogleServices { get; set; }

    public int ActualAddedExperience { get; set; }
}
