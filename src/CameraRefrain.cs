/*
 * Plays the refrain animation when the music is near full volume, loud, and in a low positive
 * pitch band, unless it is already playing.
 */
using UnityEngine;

public class CameraRefrain : MonoBehaviour {
	
	Animation a;

	void Awake(){
		a = GetComponent<Animation>();
	}

	void Update () {
		if(Singleton<FFTAnalyzer>.instance.AudioSource.volume < .95f){
			return;
		}
		if(!a.isPlaying && 
			(Singleton<FFTAnalyzer>.instance.rmsUnclamped > 1.16f) &&
			Singleton<FFTAnalyzer>.instance.pitchValue < 700 &&
			Singleton<FFTAnalyzer>.instance.pitchValue > 0){
			a.Play("refrain");
		}
	}
}
