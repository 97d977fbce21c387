/*
 * Fills a progress bar over the length of the current track, moving faster or slower with the
 * playback pitch.
 */
using UnityEngine;

public class SongBar : Singleton<SongBar> {
    public Transform BossSpawnTime;
    float _length;

    SongPointer elem;

    public void Start()
    {
        Initialize();
    }

    private void Update()
    {
        // Multiplying by the pitch keeps the bar in step when playback is sped up or slowed down.
        elem.Progress(Time.deltaTime * FFTAnalyzer.instance.sourcePitch);
    }

    public void Initialize()
    {
        _length = FFTAnalyzer.instance.AudioSource.clip.length;
        elem = GetComponent<SongPointer>();
        elem.Initialize(_length);
    }
}
