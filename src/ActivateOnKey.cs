/*
 * Toggles obj between active and inactive each time key is pressed.
 */
using UnityEngine;

public class ActivateOnKey : MonoBehaviour {

	public KeyCode key;
	public GameObject obj;

	void Update () 
	{
		if(Input.GetKeyDown(key))
		{
			obj.SetActive(!obj.activeSelf);
		}
	}
}
