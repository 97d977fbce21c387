/*
 * Each frame, sets every laser emission rate from the track loudness.
 */
using UnityEngine;

public class ShipLasers : MonoBehaviour {
    public ParticleSystem[] systems;
    void Update () {

        foreach (var system in systems)
        {
            // For example, rmsValue 0.5 gives 0.5 + 4.5 = 5.
            system.emissionRate = (0.5f + FFTAnalyzer.instance.rmsValue * 9);
        }
    }
}
