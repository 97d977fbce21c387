/*
 * Eases a sprite's alpha toward half the loudness each frame, keeping the RGB captured at Start.
 */
using UnityEngine;

public class BGBlink : MonoBehaviour {

	private SpriteRenderer rend;
	private Transform tr;
	private Vector3 p;
	private Color c;

	void Start(){
		tr = transform;
		rend = this.GetComponent<SpriteRenderer>();
		c = rend.color;
	}

	void Update () {
		c.a = Singleton<FFTAnalyzer>.instance.rmsValue/2;
		rend.color = Color.Lerp(rend.color, c,Time.deltaTime * 2);
	}
}
