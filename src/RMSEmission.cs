/*
 * Scales a particle system's emission rate every frame by the current audio RMS, relative to the
 * rate it had at Start.
 */
using UnityEngine;



public class RMSEmission : MonoBehaviour {



    ParticleSystem system;

    public float Value = 0;

    public float Default = 0;



    void Start()
    {
        system = GetComponent<ParticleSystem>();
        Default = system.emissionRate;
    }

    void Update()
    {
        // The rate is the starting rate × RMS × 2; for example, 20 × 0.5 × 2 = 20, and silence
        // stops emission.
        system.emissionRate = (Default * FFTAnalyzer.Instance.rmsValue) * 2;
    }
}
