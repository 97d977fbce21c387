/*
 * Sets a sibling Text to a randomly chosen subtitle and its color. "Normal Edition" is always a
 * candidate, so the dictionary is never empty. Each owned item among "Refrain Multiplier", "Pitch
 * Changer" and "Supporter" adds one more candidate label. Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleText : MonoBehaviour
{
    void Start()
    {
        Dictionary<string, Color> stringColors = new Dictionary<string,Color>();
        Text t = GetComponent<Text>();
        stringColors.Add("Normal Edition", Color.red);
        if (Singleton<GoogleAPIHelper>.instance.ActualUserData.HasItem("Refrain Multiplier"))
            stringColors.Add("BOOSTED", Color.yellow);
        if (Singleton<GoogleAPIHelper>.instance.ActualUserData.HasItem("Pitch Changer"))
            stringColors.Add("PITCHED", Color.yellow);
        if (Singleton<GoogleAPIHelper>.instance.ActualUserData.HasItem("Supporter"))
            stringColors.Add("Professional", new Color32(0, 225, 225, 255));
        // With no items owned, the only candidate is "Normal Edition" in red.
        var randomElement = Helper.GetRandomElement(stringColors);
        t.text = randomElement.Key;
        t.color = randomElement.Value;
    }
    
    void Update()
    {

    }
}
