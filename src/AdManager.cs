/*
 * Singleton holding ad-network IDs; a rewarded-ad request stores its key and passes a zone name to
 * ShowAd, and Awake registers a scene-loaded handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdManager : Singleton<AdManager>
{

    #region Settings
    public string AdmobID = "YOUR_ADMOB_APP_ID";
    public string BannerID = "YOUR_BANNER_AD_UNIT_ID";
    public string InterstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public string UnityAndroidGameID = "YOUR_UNITY_GAME_ID";
    #endregion

    /// <summary>
    /// Last key passed to PlayRewardedAd; each request overwrites it.
    /// </summary>
    private string ActualUnityRewardKey = "";

    public override void Awake()
    {
        base.Awake();
        // Subscribed after base.Awake has run; nothing shown here unsubscribes it.
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
    }

    private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode loadSceneMode)
    {
    }

    public void PlayRewardedAd(string key)
    {
        ActualUnityRewardKey = key;
        ShowAd("rewardedVideo");
    }

    private void ShowAd(string zoneId)
    {
    }
}
