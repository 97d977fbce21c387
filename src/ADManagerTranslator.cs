/*
 * Forwards a rewarded-ad request, identified by key, to the AdManager singleton.
 */
using UnityEngine;

public class ADManagerTranslator : MonoBehaviour
{

    public void TranslateAdwork(string key)
    {
        Singleton<AdManager>.instance.PlayRewardedAd(key);
    }

	public void ShowInterstitial()
	{
		
	}
}
