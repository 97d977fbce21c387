/*
 * Emits particles at SetTo per second while loudness exceeds Value, otherwise emits none.
 */
using UnityEngine;

public class ActivateOnRefrain : MonoBehaviour {

	public float SetTo = 4;
	public float Value;
	private ParticleSystem system;

	void Start()
	{
		system = GetComponent<ParticleSystem>();
	}

	void Update () {
		system.emissionRate = (Singleton<FFTAnalyzer>.instance.rmsValue) > Value ? SetTo : 0;
	}
}
