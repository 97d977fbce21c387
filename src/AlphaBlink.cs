/*
 * Eases an Image's alpha toward half the loudness, keeping its RGB, moving by twice deltaTime per
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaBlink : MonoBehaviour {

	private Image img;
	private Color c;

	void Start(){
		img = GetComponent<Image>();	
	}

	void Update () {
		c = new Color(img.color.r, img.color.g, img.color.b, Singleton<FFTAnalyzer>.instance.rmsValue/2);
		img.color = (Color.Lerp(img.color, c,Time.deltaTime * 2));
	}
}
