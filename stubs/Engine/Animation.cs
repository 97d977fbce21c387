// Stand-in for the game engine's Animation, Animator, ParticleSystem, Camera, Light and sprites:
// clips are declared by the host (name, length, loop, events that call a method by name, curves that
// switch objects on and off); nothing is drawn. Written from the scripts' calls; no engine runs here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Keys joined by straight lines; before the first and after the last key the end values hold.</summary>
    public sealed class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        /// <summary>
        /// The keys are joined by straight lines. Unity instead interpolates between keys with each
        /// key's tangents, so values between keys can differ from the engine's.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time <= a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Once;
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        internal readonly List<KeyValuePair<string, AnimationCurve>> activeCurves = new List<KeyValuePair<string, AnimationCurve>>();
        internal readonly List<KeyValuePair<string, AnimationCurve>> scaleCurves = new List<KeyValuePair<string, AnimationCurve>>();
        public AnimationEvent[] events => eventList.ToArray();
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);

        /// <summary>
        /// A curve on an object below the animated one (a path of names, "" for itself). Animated here:
        /// the GameObject's "m_IsActive" (active while the value is 0.5 or more) and the Transform's
        /// "m_LocalScale" (x and y alike).
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // Every other type or property name is dropped without a message here, while Unity's
            // SetCurve can animate other properties as well.
            if (type == typeof(GameObject) && propertyName == "m_IsActive")
                activeCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath ?? "", curve));
            else if (type == typeof(Transform) && propertyName == "m_LocalScale")
                scaleCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath ?? "", curve));
        }
    }

    /// <summary>Plays one clip: time runs in scaled time, events are sent like SendMessage.</summary>
    internal sealed class ClipPlayer
    {
        internal AnimationClip clip;
        internal bool playing;
        float time;
        bool fresh;
        int generation;

        internal void Play(AnimationClip c, GameObject owner)
        {
            clip = c;
            playing = true;
            time = 0;
            fresh = true;
            generation++;
            Sample(owner, 0);
        }

        /// <summary>Applies the clip's curves at this time.</summary>
        void Sample(GameObject owner, float at)
        {
            foreach (var c in clip.activeCurves)
            {
                var target = c.Key.Length == 0 ? owner.transform : owner.transform.Find(c.Key);
                if (target != null) target.gameObject.SetActive(c.Value.Evaluate(at) >= 0.5f);
            }
            foreach (var c in clip.scaleCurves)
            {
                var target = c.Key.Length == 0 ? owner.transform : owner.transform.Find(c.Key);
                float v = c.Value.Evaluate(at);
                if (target != null) target.localScale = new Vector3(v, v, target.localScale.z);
            }
        }

        internal void Stop()
        {
            playing = false;
            time = 0;
            generation++;
        }

        internal void Advance(GameObject owner, float dt)
        {
            if (!playing || clip == null) return;
            int gen = generation;
            float from = time, length = Math.Max(clip.length, 1e-4f);
            time += dt;
            if (!Fire(owner, from, Math.Min(time, length), gen)) return;
            Sample(owner, Math.Min(time, length));
            if (gen != generation) return;
            if (time < length) return;
            if (clip.wrapMode != WrapMode.Loop)
            {
                Stop();
                return;
            }
            time %= length;
            fresh = true;
            Fire(owner, 0, time, gen);
        }

        bool Fire(GameObject owner, float from, float to, int gen)
        {
            foreach (var e in clip.eventList.OrderBy(e => e.time).ToList())
            {
                if (!((e.time > from || (fresh && e.time <= 0)) && e.time <= to)) continue;
                owner.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.RequireReceiver);
                if (gen != generation) return false;
            }
            fresh = false;
            return true;
        }
    }

    public sealed class Animation : Behaviour, IEngineTick
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] readonly ClipPlayer player = new ClipPlayer();

        public void AddClip(AnimationClip newClip, string newName)
        {
            // This renames the clip itself, so a clip added under two names answers only to the
            // last one. Unity keeps the clip's name and makes a state called newName.
            newClip.name = newName;
            if (!clips.Contains(newClip)) clips.Add(newClip);
        }
        public int GetClipCount() => clips.Count;
        public bool isPlaying => player.playing;
        public bool IsPlaying(string name) => player.playing && player.clip.name == name;

        public bool Play()
        {
            if (clip == null) return false;
            player.Play(clip, gameObject);
            return true;
        }

        public bool Play(string animation)
        {
            var c = clips.FirstOrDefault(x => x.name == animation) ?? (clip != null && clip.name == animation ? clip : null);
            if (c == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found");
                return false;
            }
            player.Play(c, gameObject);
            return true;
        }

        public void Stop() => player.Stop();
        internal override void OnEngineEnable() { if (playAutomatically) Play(); }
        internal override void OnEngineDisable() => player.Stop();
        void IEngineTick.EngineTick(float deltaTime, float unscaledDeltaTime) => player.Advance(gameObject, deltaTime);
    }

    /// <summary>Plays its first clip on enable; a trigger plays the clip of that name.</summary>
    public sealed class Animator : Behaviour, IEngineTick
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] readonly ClipPlayer player = new ClipPlayer();

        public void AddClip(AnimationClip clip) => clips.Add(clip);
        /// <summary>
        /// A trigger plays the clip of that name at once, here. In Unity, SetTrigger only sets a
        /// parameter that the controller's transitions consume.
        /// </summary>
        public void SetTrigger(string name) => Play(name);
        public void Play(string stateName)
        {
            var c = clips.FirstOrDefault(x => x.name == stateName);
            if (c != null) player.Play(c, gameObject);
        }
        internal override void OnEngineEnable() { if (clips.Count > 0) player.Play(clips[0], gameObject); }
        void IEngineTick.EngineTick(float deltaTime, float unscaledDeltaTime) => player.Advance(gameObject, deltaTime);
    }

    /// <summary>Counts particles by emission rate and lifetime; nothing is drawn or collides.</summary>
    public sealed class ParticleSystem : Component, IEngineTick
    {
        public bool playOnAwake = true, loop = true, enableEmission = true;
        public float duration = 5f, startSize = 1f, startLifetime = 5f, gravityModifier, emissionRate = 10f;
        public int maxParticles = 1000;
        public Color startColor = Color.white;
        [NonSerialized] bool playing;
        [NonSerialized] float elapsed, toEmit;
        [NonSerialized] readonly List<float> ages = new List<float>();

        public bool isPlaying => playing;
        public int particleCount => ages.Count;
        public MainModule main => new MainModule(this);

        IEnumerable<ParticleSystem> WithChildren(bool withChildren) =>
            withChildren ? new[] { this }.Concat(transform.childList.SelectMany(t => t.go.GetComponents<ParticleSystem>().SelectMany(p => p.WithChildren(true))))
                : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (var ps in WithChildren(withChildren))
                if (!ps.playing) { ps.playing = true; ps.elapsed = 0; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var ps in WithChildren(withChildren)) ps.playing = false;
        }

        internal override void OnEngineEnable() { if (playOnAwake) Play(false); }
        internal override void OnEngineDisable() { playing = false; ages.Clear(); }

        void IEngineTick.EngineTick(float deltaTime, float unscaledDeltaTime)
        {
            for (int i = 0; i < ages.Count; i++) ages[i] += deltaTime;
            ages.RemoveAll(a => a >= startLifetime);
            if (!playing) return;
            elapsed += deltaTime;
            if (enableEmission && (loop || elapsed <= duration))
            {
                toEmit += emissionRate * deltaTime;
                for (; toEmit >= 1; toEmit--) if (ages.Count < maxParticles) ages.Add(0);
            }
            if (!loop && elapsed > duration && ages.Count == 0) playing = false;
        }

        /// <summary>
        /// Only startColor is exposed, unlike Unity's MainModule, which has many more settings.
        /// </summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(system.startColor); }
                set { system.startColor = value.color; }
            }
        }

        /// <summary>
        /// Holds one colour only. Unity's MinMaxGradient can also hold two colours or gradients.
        /// </summary>
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => EngineRuntime.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Blank placeholder art: a name and nothing to draw.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
