/*
 * Each frame, sets spark lifetime and emission rate from track loudness.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SparkParticleRMS : MonoBehaviour {
    private ParticleSystem system;

    private void Start()
    {
        system = GetComponent<ParticleSystem>();
    }

    void Update() {
        // Louder music gives shorter sparks: rms 0 gives 10.03s of lifetime and rms 1 gives 0.03s.
        system.startLifetime = 0.03f + (10 - 10 * FFTAnalyzer.instance.rmsValue);
        system.emissionRate = FFTAnalyzer.instance.rmsValue * 10;
    }
}
