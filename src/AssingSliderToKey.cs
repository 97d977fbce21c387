using UnityEngine;
using UnityEngine.UI;

public class AssingSliderToKey : MonoBehaviour {

	public string prefsKey;

	void Start()
	{
		if(PlayerPrefs.HasKey(prefsKey)){
			// The stored int is a percentage, for example 75 becomes 0.75 on the scrollbar.
			var f = PlayerPrefs.GetInt(prefsKey) / 100f;
			GetComponent<Scrollbar>().value = f;
		}
	}
}
