// Stand-in for the engine's built-in components (UnityEngine): animator, audio, lights, renderers,
// particles and cloth. Nothing is drawn or heard; they keep their data, and the animator and
// audio keep time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    /// <summary>
    /// Keeps its triggers and integers. The scene gives the length of the state a trigger leads to
    /// (else 1 s) and the clips' events: "after trigger T, or on enable, call M on this object S s later".
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>Host: a looping clip that turns the object, in degrees per second about its own axes.</summary>
        public Vector3 spin;
        Dictionary<string, float> lengths = new Dictionary<string, float>();
        List<(string trigger, string method, float delay)> clipEvents = new List<(string, string, float)>();
        [NonSerialized] List<string> triggers = new List<string>();
        [NonSerialized] Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] List<(double due, string method)> pending = new List<(double, string)>();

        /// <summary>Host: the length of the state that trigger leads to.</summary>
        public void SetStateLength(string trigger, float seconds) { lengths[trigger] = seconds; }

        /// <summary>Host: a clip event; a null trigger means on enable.</summary>
        public void AddEvent(string trigger, string method, float delay) { clipEvents.Add((trigger, method, delay)); }

        /// <summary>Host: the triggers set since the last rebind, oldest first.</summary>
        public IList<string> Triggers { get { return triggers.AsReadOnly(); } }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (isActiveAndEnabled)
            {
                Schedule(name);
            }
        }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public void Rebind()
        {
            triggers.Clear();
            integers.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return StateInfo(); }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return StateInfo(); }

        AnimatorStateInfo StateInfo()
        {
            float length;
            string state = triggers.LastOrDefault();
            return new AnimatorStateInfo { length = state != null && lengths.TryGetValue(state, out length) ? length : 1 };
        }

        void Schedule(string trigger)
        {
            foreach ((string t, string method, float delay) in clipEvents)
            {
                if (t == trigger)
                {
                    pending.Add((EngineHost.now + delay, method));
                }
            }
        }

        internal override void EngineEnabled(bool enabled)
        {
            pending.Clear();
            if (enabled)
            {
                Schedule(null);
            }
        }

        internal void Tick()
        {
            if (spin != Vector3.zero)
            {
                transform.localRotation = transform.localRotation * Quaternion.Euler(spin * Time.deltaTime * speed);
            }
            foreach ((double due, string method) e in pending.Where(e => e.due <= EngineHost.now + 1e-7).ToList())
            {
                pending.Remove(e);
                EngineHost.SendMessage(gameObject, e.method);
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Host: a silent clip of that length.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    /// <summary>Plays its clip until stopped or until the clip's length has passed (in real time).</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double endAt;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || EngineHost.realtime < endAt); }
        }

        public void Play()
        {
            playing = true;
            endAt = EngineHost.realtime + (clip == null ? 0 : clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        }

        public void Stop() { playing = false; }
    }

    public class Light : Behaviour
    {
        public float range = 10;
        public float intensity = 1;
    }

    public class Texture : Object
    {
        /// <summary>Host: a blank texture.</summary>
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color = Color.white;

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }
    }

    public class Mesh : Object
    {
        public int blendShapeCount { get; set; }
    }

    public class Renderer : Component
    {
        Material shared;

        public Material material
        {
            get { return shared ?? (shared = new Material()); }
            set { shared = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public Mesh sharedMesh;

        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }

        public float GetBlendShapeWeight(int index)
        {
            float value;
            return weights.TryGetValue(index, out value) ? value : 0;
        }
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
        public Vector3 randomAcceleration;
    }

    /// <summary>Plays for one second (game time) once started.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] double endAt = -1;

        public bool isPlaying { get { return EngineHost.now < endAt; } }
        public bool isStopped { get { return !isPlaying; } }

        public void Play() { endAt = EngineHost.now + 1; }
        public void Stop() { endAt = -1; }
    }
}
