// Stands in for the Unity engine: vectors, colours, camera, particles, audio and animation.
// Nothing is drawn; audio prints the clip it would play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        /// <summary>
        /// t is not clamped here, whereas Unity's Vector3.Lerp clamps it to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first Camera on any active object, whereas Unity takes an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty, so nothing is emitted, unlike Unity's ParticleSystem.Play.
        /// </summary>
        public void Play() { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        double end;
        public bool mute;

        /// <summary>True while the last clip started lasts, muted or not.</summary>
        public bool isPlaying => Time.now < end;

        public void PlayOneShot(AudioClip clip)
        {
            end = Math.Max(end, Time.now + clip.length);
            if (!mute)
                Debug.Log("Playing " + clip.name);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal float time;
        internal bool playing;
        public float speed = 1;

        public float normalizedTime
        {
            get => time / clip.length;
            set => time = value * clip.length;
        }
    }

    public class Animation : Behaviour
    {
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                    states[name] = state = new AnimationState { clip = clips.Find(c => c.name == name) };
                return state;
            }
        }

        public bool isPlaying => states.Values.Any(s => s.playing);

        /// <summary>
        /// Always returns true and leaves other states playing, whereas Unity returns false for a
        /// missing clip and by default stops the others on its layer.
        /// </summary>
        public bool Play(string name) => this[name].playing = true;

        /// <summary>Moves each playing clip's head by its speed, sends the events it passes to the
        /// object, and stops and rewinds a clip at its end.</summary>
        internal void Advance(float delta)
        {
            foreach (AnimationState s in states.Values.Where(s => s.playing).ToList())
            {
                float from = s.time;
                s.time = Math.Clamp(from + delta * s.speed, 0, s.clip.length);
                foreach (AnimationEvent e in s.clip.events)
                    if (s.speed > 0 ? from < e.time && e.time <= s.time : s.time <= e.time && e.time < from)
                        gameObject.SendMessage(e.functionName);
                if (s.speed > 0 ? s.time >= s.clip.length : s.time <= 0)
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
        }
    }
}
