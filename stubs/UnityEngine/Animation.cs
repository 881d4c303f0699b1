// Stand-in for Unity's legacy Animation: plays clips the host registers (name, length, events) by game time and
// sends each clip's events as messages to the object when their time passes; no curves are sampled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public AnimationState animationState { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get => eventList.ToArray(); set { eventList.Clear(); eventList.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
    }

    public sealed class AnimationState
    {
        internal int nextEvent;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public bool enabled { get; set; }
        /// <summary>
        /// Stored only: nothing is blended by weight here, unlike Unity.
        /// </summary>
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => clip.length;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (var c in clips) states[c.name] = new AnimationState { clip = c, name = c.name, wrapMode = c.wrapMode };
                }
                return states;
            }
        }

        public AnimationState this[string name] => States.TryGetValue(name, out var s) ? s : null;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public IEnumerator GetEnumerator() => States.Values.ToList().GetEnumerator();

        public void AddClip(AnimationClip c, string newName)
        {
            clips.Add(c);
            States[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode };
            if (clip == null) clip = c;
        }

        public bool isPlaying => States.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
        public bool Play(string name, PlayMode mode)
        {
            var state = this[name];
            if (state == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (var s in States.Values)
                if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) Reset(s);
            Reset(state);
            state.enabled = true;
            return true;
        }
        /// <summary>
        /// Does nothing here, as no curves exist; Unity's Sample applies the enabled states at
        /// their current time.
        /// </summary>
        public void Sample() { }

        static void Reset(AnimationState s) { s.enabled = false; s.time = 0; s.nextEvent = 0; }

        void OnEnable() { if (playAutomatically && clip != null) Play(); }

        // Advances the playing states; events whose time has come are sent, all that remain at the clip's end.
        void Update()
        {
            foreach (var s in States.Values.ToList())
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                var events = s.clip.events.OrderBy(e => e.time).ToArray();
                bool ended = s.time >= s.length;
                while (s.nextEvent < events.Length && (ended || events[s.nextEvent].time <= s.time))
                {
                    var e = events[s.nextEvent++];
                    e.animationState = s;
                    Fire(e);
                    if (!s.enabled || destroyed) break;
                }
                if (!ended || !s.enabled) continue;
                var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                // PingPong wraps like Loop here, restarting forward, where Unity plays every other
                // pass backward.
                if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong) { s.time = s.length > 0 ? s.time % s.length : 0; s.nextEvent = 0; }
                else if (wrap == WrapMode.ClampForever) s.time = s.length;
                else Reset(s);
            }
        }

        void Fire(AnimationEvent e)
        {
            bool found = false;
            foreach (var c in gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Messages.Methods(c.GetType(), e.functionName).FirstOrDefault();
                if (m == null) continue;
                found = true;
                var ps = m.GetParameters();
                object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(string) ? e.stringParameter
                    : ps[0].ParameterType == typeof(float) ? e.floatParameter : ps[0].ParameterType == typeof(int) ? (object)e.intParameter
                    : ps[0].ParameterType == typeof(AnimationEvent) ? e : e.objectReferenceParameter;
                Messages.Call(c, e.functionName, arg);
            }
            if (!found) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + e.animationState.name + "' has no receiver!");
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        // Hermite interpolation between the keys around the time; clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
