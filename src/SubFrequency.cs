/*
 * While pitchValue lies strictly between ValueMin and ValueMax, restarts both particle systems on
 * every frame. A new GameManager color is chosen only when system1 is not playing, so both systems
 * share one color until a burst finishes.
 */
using UnityEngine;

public class SubFrequency : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem system1;

    [SerializeField]
    private ParticleSystem system2;

    public float ValueMin = 80;

    public float ValueMax = 200;

    void Update()
    {
        if (Singleton<FFTAnalyzer>.instance.pitchValue < ValueMax && Singleton<FFTAnalyzer>.instance.pitchValue > ValueMin)
        {
            if (!system1.isPlaying)
            {
                _c = Singleton<GameManager>.instance.RandomColor();
                system1.startColor = _c;
                system2.startColor = _c;
            }
            // Stop followed by Play restarts the emission each frame instead of letting one burst
            // run on.
            system1.Stop();
            system1.Play();
            system2.Stop();
            system2.Play();
        }
    }

    private Color _c;
}
