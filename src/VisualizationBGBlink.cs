/*
 * Each frame, eases the sprite's alpha toward half the analyzer's RMS level while keeping its
 * colour channels unchanged.
 */
using UnityEngine;

public class VisualizationBGBlink : MonoBehaviour
{
    SpriteRenderer rend;
    Color c;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        c = new Color(rend.color.r, rend.color.g, rend.color.b, Singleton<FFTAnalyzer>.instance.rmsValue / 2);
        // At 60 fps this closes about 3% of the gap each frame, which smooths flicker.
        rend.color = Color.Lerp(rend.color, c, Time.deltaTime * 2f);
    }
}
