/*
 * Displays the user's coin count with group separators, for example 12345 as 12,345 in English
 * cultures.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : Singleton<MoneyCounter>, IUpdateUI
{
    void Start()
    {
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        GetComponent<Text>().text = GoogleAPIHelper.instance.ActualUserData.Coins.ToString("N0");

    }
}
