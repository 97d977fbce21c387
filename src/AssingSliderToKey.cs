/*
 * At Start, sets the Scrollbar from a stored percentage, so 75 becomes 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssingSliderToKey : MonoBehaviour {

	public string prefsKey;

	void Start()
	{
		if(PlayerPrefs.HasKey(prefsKey)){
			GetComponent<Scrollbar>().value = PlayerPrefs.GetInt(prefsKey) / 100f;
		}
	}
}
