/*
 * Analyses the shared music AudioSource every frame. It turns output samples into a loudness value
 * (rmsValue, clamped through Helper.Clamp1, and rmsUnclamped) and turns the spectrum into a
 * dominant-frequency estimate (pitchValue). It also hands off to the next song when playback stops
 * and _canLoad is set. OnLevelWasLoaded resets volume, position and buffer size per scene, and
 * Start runs it first so the buffers exist before AnalyzeSound.
 */
using Welteria;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FFTAnalyzer : Singleton<FFTAnalyzer>
{
    public int qSamples = 1024;

    public float threshold = 0.02f;

    public float rmsValue;

    public float pitchValue;

    public float rmsUnclamped;

    internal bool _canLoad;

    public bool NextSong = true;

    private float[] samples;

    private float[] spectrum;

    private string _track;

    internal float sourcePitch = 1f;

    internal string ClearTrackName;

    internal bool DontChangeAudio;

    public float MultiplicationIndex;

    public AudioSource AudioSource;

    public string TrackName
    {
        get
        {
            return this._track;
        }
        set
        {
            if (GameManager.instance)
                GameManager.instance.SongName.text = value;
            this._track = value;
        }
    }

    public string Mode { get; set; }

    public void SetRmsIndex(float index)
    {
        float max = 2.5f;
        if(GoogleAPIHelper.instance.ActualUserData.HasItem("Refrain Multiplier"))
        {
            max = 3f;
        }
        // With max 2.5, index 0.5 gives (2.5 - 1.5) * 0.8 = 0.8, which is clamped up to 1.2; index
        // 0 gives 2.0.
        MultiplicationIndex = Mathf.Clamp((max - index * 3f) * 0.8f, 1.2f, max);
    }

    private void Start()
    {
        OnLevelWasLoaded();
        _canLoad = false;
    }

    public void AnalyzeSound()
    {
        AudioSource.GetOutputData(samples, 0);
        AudioSource.GetSpectrumData(spectrum, 0, FFTWindow.Hanning);

        float sum = 0;
        float maxV = 0;
        int maxN = 0;
        // Sums the squared samples for the RMS and keeps the strongest bin above threshold; if no
        // bin passes, maxN stays 0.
        for (int i = 0; i < qSamples; i++)
        {
            sum += samples[i] * samples[i];
            if (spectrum[i] > maxV && spectrum[i] > threshold)
            {
                maxV = spectrum[i];
                maxN = i;
            }
        }
        float fmaxN = maxN;
        // Refines the peak position from its neighbours' ratios, but only when both neighbouring
        // bins exist.
        if (maxN > 0 && maxN < qSamples - 1)
        {
            float dL = spectrum[maxN - 1] / spectrum[maxN];
            float dR = spectrum[maxN + 1] / spectrum[maxN];
            fmaxN += 0.5f * (dR * dR - dL * dL);
        }
        // Converts bin index to Hz: at 48000 Hz with 1024 samples, bin 10 is about 469 Hz.
        pitchValue = fmaxN * AudioSettings.outputSampleRate / qSamples;
        // Loudness is the RMS scaled by MultiplicationIndex plus a small pitch term, then scaled
        // by volume, so a source at volume 0 reads 0.
        float rms = Mathf.Sqrt(sum / qSamples) * MultiplicationIndex + pitchValue / 7000f;
        rms *= AudioSource.volume;
        this.rmsValue = Helper.Clamp1(rms);
        this.rmsUnclamped = rms;
    }

    private void Update()
    {
        // _canLoad gates end-of-track handling and is cleared right after, so the handoff fires
        // once per stop.
        if(!AudioSource.isPlaying && NextSong && _canLoad)
        {
            if (GameManager.instance)
                GameManager.instance.EndSong();
            else
                Welteria.RTestBrowser.instance.NextTrack();
            _canLoad = false;
        }
        AnalyzeSound();
    }

    public void OnLevelWasLoaded()
    {
        if (!DontChangeAudio)
            AudioSource.Play();
        // Scene 2 uses 1024 samples and the other scenes 128; both arrays are reallocated to
        // match, so AnalyzeSound's loop stays within them.
        qSamples = 128;
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index == 1)
        {
            GameManager.instance.SongName.text = this._track;
            AudioSource.volume = 0.6f;
            AudioSource.time = 0f;
        }
        else if (index == 0)
        {
            AudioSource.volume = 1f;
            AudioSource.pitch = 1f;
        }
        else if (index == 2)
        {
            GameManager.instance.SongName.text = this._track;
            AudioSource.volume = 1f;
            qSamples = 1024;
            AudioSource.time = 0f;
        }
        samples = new float[qSamples];
        spectrum = new float[qSamples];
    }
}
