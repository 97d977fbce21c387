/*
 * Works the same way as the in-game SubFrequency: both particle systems restart each frame while
 * pitchValue lies strictly between ValueMin and ValueMax. The new color is a random RGB value that
 * keeps the alpha of system1's main start color.
 */
using UnityEngine;

public class SubFrequencyMenu : MonoBehaviour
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
                _c = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, system1.main.startColor.color.a);
                system1.startColor = _c;
                system2.startColor = _c;
            }
            system1.Stop();
            system1.Play();
            system2.Stop();
            system2.Play();
        }
    }

    Color _c;
}
