// Stand-in for the engine's WWW: "file://" reads a local file (and GetAudioClip decodes it as mp3 with
// NLayer); http(s) does a real GET with HttpClient. Both finish inside the constructor, so the request
// is done by the time the script first yields it. The environment variable GAME_SERVER (read at each
// request, e.g. http://127.0.0.1:8080) replaces scheme, host and port of http(s) addresses.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Http = new HttpClient(
            new SocketsHttpHandler { UseProxy = false, ConnectTimeout = TimeSpan.FromSeconds(3) })
        { Timeout = TimeSpan.FromSeconds(10) };

        private byte[] _bytes = new byte[0];
        private string _text;
        private AudioClip _clip;

        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public byte[] bytes => _bytes;
        public override bool keepWaiting => !isDone;

        public string text
        {
            get
            {
                if (_text == null)
                {
                    int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                    _text = System.Text.Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
                }
                return _text;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    _bytes = File.ReadAllBytes(url.Substring(7));
                else
                    Get(Redirect(url));
            }
            catch (Exception e)
            {
                _bytes = new byte[0];
                error = e.Message;
            }
            isDone = true;
        }

        private static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrWhiteSpace(server)) return url;
            var to = new Uri(server.Trim());
            return new UriBuilder(url) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.AbsoluteUri;
        }

        private void Get(string address)
        {
            using var response = Http.Send(new HttpRequestMessage(HttpMethod.Get, address));
            using (var body = new MemoryStream())
            {
                response.Content.ReadAsStream().CopyTo(body);
                _bytes = body.ToArray();
            }
            if (!response.IsSuccessStatusCode) error = "HTTP " + (int)response.StatusCode;
        }

        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);

        /// <summary>Decodes the downloaded bytes as mp3 (whatever the type says). A missing file or bytes
        /// that are not mp3 give a clip whose loadState is Failed and set error.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (_clip != null) return _clip;
            _clip = new AudioClip { name = Path.GetFileNameWithoutExtension(url ?? "") };
            if (!string.IsNullOrEmpty(error)) { _clip.SetFailed(); return _clip; }
            try
            {
                Decode(_clip, _bytes);
            }
            catch (Exception e)
            {
                _clip.SetFailed();
                error = "Cannot decode audio from " + url + ": " + e.Message;
            }
            return _clip;
        }

        private static void Decode(AudioClip clip, byte[] data)
        {
            bool id3 = data.Length > 3 && data[0] == 'I' && data[1] == 'D' && data[2] == '3';
            bool sync = data.Length > 2 && data[0] == 0xFF && (data[1] & 0xE0) == 0xE0;
            if (!id3 && !sync) throw new InvalidDataException("not an mp3 file");
            using var mp3 = new NLayer.MpegFile(new MemoryStream(data, false));
            int rate = mp3.SampleRate, channels = mp3.Channels;
            if (rate <= 0 || channels < 1 || channels > 2) throw new InvalidDataException("no mp3 frames");
            long cap = (long)rate * channels * 3600; // an hour at most, against runaway garbage
            float[] all = new float[(int)Math.Clamp(mp3.Length / sizeof(float) + (1 << 16), 1 << 16, cap)];
            int total = 0, read;
            while ((read = mp3.ReadSamples(all, total, Math.Min(all.Length - total, 1 << 16))) > 0)
            {
                total += read;
                if (total >= cap) break;
                if (all.Length - total < 1 << 16) Array.Resize(ref all, all.Length * 2);
            }
            total -= total % channels;
            if (total == 0) throw new InvalidDataException("no samples decoded");
            Array.Resize(ref all, total);
            clip.SetLoaded(all, channels, rate);
        }

        public void Dispose() { _bytes = new byte[0]; _text = null; }
    }
}
