/*
 * Fills a Text with an optional prefix plus an integer with thousands separators, read by key from
 * PlayerPrefs or from GoogleAPIHelper's ActualUserData. OnEnabled chooses when: false writes once
 * at Start, true rewrites on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignTextValue : MonoBehaviour {

    public string key;

    public string beforeKey = "";

    /// <summary>
    /// This bool shadows the PlayerPrefs class inside this type, which is why the calls below use
    /// UnityEngine.PlayerPrefs in full.
    /// </summary>
    public bool PlayerPrefs;

    public bool OnEnabled;

    public void Start()
    {
        if (OnEnabled)
        {
            return;
        }
        // Resetting the text first means each run replaces rather than appends, e.g. prefix
        // "Coins: " then 12,500.
        GetComponent<Text>().text = (!string.IsNullOrEmpty(beforeKey) ? beforeKey : "");
        if (PlayerPrefs)
        {
            GetComponent<Text>().text += UnityEngine.PlayerPrefs.GetInt(key).ToString("N0");
        }
        else
        {
            GetComponent<Text>().text += Singleton<GoogleAPIHelper>.instance.ActualUserData[key].ToString("N0");
        }
    }

    public void OnEnable()
    {
        if (!OnEnabled)
        {
            return;
        }
        GetComponent<Text>().text = (!string.IsNullOrEmpty(beforeKey) ? beforeKey : "");
        if (PlayerPrefs)
        {
            GetComponent<Text>().text += UnityEngine.PlayerPrefs.GetInt(key).ToString("N0");
        }
        else
        {
            GetComponent<Text>().text += Singleton<GoogleAPIHelper>.instance.ActualUserData[key].ToString("N0");
        }
    }
}
