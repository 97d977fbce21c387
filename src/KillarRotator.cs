/*
 * Switches a group of particle emitters and an AutoMoveAndRotate mover on or off together.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class KillarRotator : MonoBehaviour
{
    public AutoMoveAndRotate mover;
    public ParticleSystem[] particles;

    public void Enable()
    {
        foreach (var particle in particles)
        {
            particle.enableEmission = true;
        }
        mover.enabled = true;
    }

    public void Disable()
    {
        foreach (var particle in particles)
        {
            // Each Disable adds 0.2 to the emission rate, so the rate grows with every cycle.
            particle.emissionRate += 0.2f;
            particle.enableEmission = false;
        }
        mover.enabled = false;
    }
}
