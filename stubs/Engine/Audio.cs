// Stand-in for the engine's audio: clips hold decoded samples in memory and a source "plays" by moving
// its play position with the real frame time; nothing is sent to a sound device. The output and
// spectrum reads give the clip's samples at that position, stepped at the output sample rate (the
// engine mixes every clip at it), as the scripts' music analysis expects.
using System;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN, AIFF, MPEG, OGGVORBIS, WAV }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public static class AudioSettings
    {
        public static int outputSampleRate => 44100;
    }

    /// <summary>Decoded audio: interleaved float samples (frames × channels) in memory.</summary>
    public class AudioClip : Object
    {
        internal float[] data = new float[0];
        private int _channels = 1, _frequency = 44100;
        private AudioDataLoadState _loadState = AudioDataLoadState.Unloaded;

        internal AudioClip() { }

        public int channels => _channels;
        public int frequency => _frequency;
        /// <summary>Frames (samples per channel).</summary>
        public int samples => data.Length / _channels;
        public float length => _frequency > 0 ? (float)samples / _frequency : 0f;
        public AudioDataLoadState loadState => _loadState;

        internal void SetLoaded(float[] interleaved, int channelCount, int sampleRate)
        {
            data = interleaved; _channels = channelCount; _frequency = sampleRate;
            _loadState = AudioDataLoadState.Loaded;
        }

        internal void SetFailed()
        {
            data = new float[0]; _loadState = AudioDataLoadState.Failed;
        }

        /// <summary>A silent clip, as the host's placeholder sounds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels < 1 || frequency < 1)
                throw new ArgumentException("AudioClip.Create: bad length, channels or frequency");
            var clip = new AudioClip { name = name };
            clip.SetLoaded(new float[(long)lengthSamples * channels], channels, frequency);
            return clip;
        }

        /// <summary>Copies interleaved samples starting at frame offsetSamples; false if nothing to copy.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || _loadState != AudioDataLoadState.Loaded || offsetSamples < 0) return false;
            long start = (long)offsetSamples * _channels;
            if (start >= this.data.Length) return false;
            int count = (int)Math.Min(data.Length, this.data.Length - start);
            Array.Copy(this.data, start, data, 0, count);
            return true;
        }
    }

    public class AudioSource : Behaviour, IEngineTick
    {
        private AudioClip _clip;
        private float _volume = 1f, _pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        // Runtime state: a copy of a playing source does not play.
        [NonSerialized] private bool _playing, _paused, _seeked;
        [NonSerialized] private double _position;
        [NonSerialized] private double[] _re, _im;

        /// <summary>Assigning another clip stops the source and rewinds it.</summary>
        public AudioClip clip
        {
            get => _clip;
            set { if (!ReferenceEquals(value, _clip)) { Stop(); _clip = value; } }
        }
        public float volume { get => _volume; set => _volume = Math.Clamp(value, 0f, 1f); }
        public float pitch { get => _pitch; set => _pitch = Math.Clamp(value, -3f, 3f); }
        public bool isPlaying => _playing && !_paused && _clip != null;

        /// <summary>Play position in seconds, kept within 0 .. the clip's length.</summary>
        public float time
        {
            get => (float)_position;
            set
            {
                float len = _clip != null ? _clip.length : 0f;
                _position = Math.Clamp((double)value, 0.0, len);
                _seeked = true;
            }
        }

        /// <summary>Starts at the current position (a position set by time is kept); playing again restarts.</summary>
        public void Play()
        {
            if (_clip == null) return;
            if (isPlaying && !_seeked) _position = 0;
            _playing = true; _paused = false;
        }

        public void Stop() { _playing = false; _paused = false; _position = 0; }

        public void Pause() { if (_playing) _paused = true; }

        internal override void OnEngineEnable()
        {
            base.OnEngineEnable();
            if (playOnAwake && _clip != null) Play();
        }

        /// <summary>A disabled source (or one on an inactive object) stops, as in the engine.</summary>
        internal override void OnEngineDisable() { base.OnEngineDisable(); Stop(); }

        void IEngineTick.EngineTick(float deltaTime, float unscaledDeltaTime)
        {
            _seeked = false;
            if (!isPlaying) return;
            double len = _clip.length;
            _position += (double)unscaledDeltaTime * _pitch;
            if (_position >= len || _position < 0)
            {
                if (loop && len > 0) { _position %= len; if (_position < 0) _position += len; }
                else Stop();
            }
        }

        /// <summary>Fills n output samples of one channel ending at the play position into dst (zeros before the
        /// start), mixed at the output rate: each steps clip.frequency / outputSampleRate frames (nearest frame).</summary>
        private bool ReadChannel(int channel, int n, Action<int, float> dst)
        {
            if (!isPlaying || _clip.loadState != AudioDataLoadState.Loaded) return false;
            int ch = Math.Clamp(channel, 0, _clip.channels - 1), chs = _clip.channels;
            long end = (long)(_position * _clip.frequency);
            double step = (double)_clip.frequency / AudioSettings.outputSampleRate;
            float[] d = _clip.data;
            for (int i = 0; i < n; i++)
            {
                long idx = (end - (long)Math.Round((n - i) * step)) * chs + ch;
                dst(i, idx >= 0 && idx < d.Length ? d[idx] : 0f);
            }
            return true;
        }

        /// <summary>The most recent samples.Length samples of the channel at the play position, times volume.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples);
            float v = _volume;
            ReadChannel(channel, samples.Length, (i, s) => samples[i] = s * v);
        }

        /// <summary>Windowed FFT magnitudes of the 2×spectrum.Length samples ending at the play position:
        /// spectrum.Length bins from 0 to half the sample rate, |X|/spectrum.Length × volume (a full-scale
        /// sine with the Hanning window peaks near 0.5).</summary>
        public void GetSpectrumData(float[] spectrum, int channel, FFTWindow window)
        {
            Array.Clear(spectrum);
            int half = spectrum.Length, n = half * 2;
            if (half < 1 || (n & (n - 1)) != 0) return;
            if (_re == null || _re.Length != n) { _re = new double[n]; _im = new double[n]; }
            double[] re = _re, im = _im;
            if (!ReadChannel(channel, n, (i, s) => re[i] = s * Window(window, i, n))) return;
            Array.Clear(im);
            Fft(re, im);
            for (int k = 0; k < half; k++)
                spectrum[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / half * _volume);
        }

        private static double Window(FFTWindow w, int i, int n)
        {
            double x = 2 * Math.PI * i / (n - 1);
            switch (w)
            {
                case FFTWindow.Rectangular: return 1;
                case FFTWindow.Triangle: return 1 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
                case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
                case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case FFTWindow.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default: return 0.5 - 0.5 * Math.Cos(x);
            }
        }

        /// <summary>In-place iterative radix-2 FFT; the length must be a power of two.</summary>
        private static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j) { (re[i], re[j]) = (re[j], re[i]); (im[i], im[j]) = (im[j], im[i]); }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = -2 * Math.PI / len, wr = Math.Cos(ang), wi = Math.Sin(ang);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = a + len / 2;
                        double tr = re[b] * cr - im[b] * ci, ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr; im[b] = im[a] - ti;
                        re[a] += tr; im[a] += ti;
                        double t = cr * wr - ci * wi; ci = cr * wi + ci * wr; cr = t;
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only here so that `using UnityEngine.Audio;` in the scripts compiles; no mixing is done.</summary>
    public class AudioMixer : Object { }
}
