using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewsFeed : MonoBehaviour {

    public Text TextComponent;

    public string[] TextLines;

    public List<InspectorLocalePair> Locales;

    private int actualPosition = 0;

	
	public void Start ()
	{
	    if (LocalizationCore.getInstance().CurrentType != LocalizationCore.TranslateType.English)
	    {
	        // Copies from the first locale entry matching the current language onward, using the
	        // same index for lines and locales; with no match, or past either list, nothing is copied.
	        for (var i = Locales.FindIndex(x => x.TranslateType == LocalizationCore.getInstance().CurrentType); i >= 0 && i < TextLines.Length && i < Locales.Count; i++)
	        {
	            TextLines[i] = Locales[i].Data;
	        }
	    }

	    DisplayMessages(TextLines[0]);
	}

    private void DisplayMessages(string v)
    {
        TextComponent.text = v;
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play();
    }

    public void EventOnAnimationStop()
    {
        if (actualPosition < TextLines.Length-1)
        {
            actualPosition++;
        }
        else
            actualPosition = 0;
        DisplayMessages(TextLines[actualPosition]);
    }

}
