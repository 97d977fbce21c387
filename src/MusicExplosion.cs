using UnityEngine;

public class MusicExplosion : MonoBehaviour {
    void OnEnable()
    {
        ParticleSystem main = GetComponent<ParticleSystem>();
        // Each activation recolours and restarts the particles with a random colour.
        main.startColor = GameManager.instance.RandomColor();
        main.Play();
    }
}
