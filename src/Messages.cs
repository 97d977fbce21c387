/*
 * Shows a popup by writing text into the first child's Text and activating that child.
 */
using UnityEngine;
using UnityEngine.UI;


public class Messages : Singleton<Messages>
{
    public static void ShowMessage(string text)
    {
        var canvas = instance.transform.GetChild(0);
        canvas.GetComponentInChildren<Text>().text = text;
        canvas.gameObject.SetActive(true);
    }
}
