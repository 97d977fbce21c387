/*
 * At Start, shows value0 or value1 according to a stored PlayerPrefs int; a missing key or other
 * number leaves the text alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignText : MonoBehaviour {

	public string key;

	public string value0;

	public string value1;

	void Start()
	{
		if(PlayerPrefs.HasKey(key)){
			switch(PlayerPrefs.GetInt(key)){
				case 0:
					GetComponent<Text>().text = value0;
					break;
				case 1:
					GetComponent<Text>().text = value1;
					break;
			}
		}
	}
}
