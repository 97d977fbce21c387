/*
 * Plays a particle burst in a random color on each enable.
 */
using UnityEngine;

public class MusicExplosion : MonoBehaviour {
    void OnEnable()
    {
        ParticleSystem system = GetComponent<ParticleSystem>();
        system.startColor = GameManager.instance.RandomColor();
        system.Play();
    }
}
