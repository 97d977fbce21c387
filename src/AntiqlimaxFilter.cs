/*
 * Scales particle gravity with loudness, using a bigger factor when loud: rms 0.5 gives 0.1, rms
 * 0.3 gives 0.0375.
 */
using UnityEngine;

public class AntiqlimaxFilter : MonoBehaviour {

	ParticleSystem system;
	Color c;

	void Start()
	{
		system = GetComponent<ParticleSystem>();
	}

	void Update () {
		system.gravityModifier = Singleton<FFTAnalyzer>.instance.rmsValue * (Singleton<FFTAnalyzer>.instance.rmsValue > 0.4f ? .2f : .125f);
	}
}
