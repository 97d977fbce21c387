/*
 * Whenever pitch exceeds Value, restarts the particles, recolouring them when they were already
 * stopped. Above 3000 it doubles the size while below 2, otherwise restores the original size.
 */
using UnityEngine; 
[RequireComponent(typeof(ParticleSystem))]
public class BlinkOnFrequency : MonoBehaviour {

	ParticleSystem system;
	public float Value = 1000;

	private float size = 1;

	void Start () {
		system = GetComponent<ParticleSystem>();
		size = system.startSize;
	}
	
	void Update () {
		if(Singleton<FFTAnalyzer>.instance.pitchValue > Value){
			if(system.isPlaying)
				system.Stop();
			else
				system.startColor = Singleton<GameManager>.instance.RandomColor();
			if(Singleton<FFTAnalyzer>.instance.pitchValue > 3000f && system.startSize < 2){
				system.startSize *= 2;
			}
			else{
				system.startSize = size;
			}
			system.Play();
		}
	}
}
