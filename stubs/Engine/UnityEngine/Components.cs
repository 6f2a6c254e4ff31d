// Stand-in for the Unity engine's built-in components: animation, audio, cameras, colliders, renderers and assets, with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default, Loop }

    public partial class AnimationClip : Object
    {
        /// <summary>Every clip lasts this nominal time: the art that would say otherwise is missing.</summary>
        public const float NominalLength = 0.5f;
        internal float lengthField = NominalLength;
        public float length { get { return lengthField; } }
    }

    public partial class AnimationState
    {
        internal float startTime = float.NegativeInfinity, startAt;
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        internal float Elapsed { get { return Time.time - startTime; } }
        public float time
        {
            get
            {
                if (!playing) return startAt;
                float t = startAt + Elapsed * speed;
                return wrapMode == WrapMode.Loop ? t : Mathf.Clamp(t, 0, length);
            }
            set { startAt = value; startTime = Time.time; }
        }
        public static implicit operator bool(AnimationState s) { return s != null; }
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                if (wrapMode == WrapMode.Loop) return true;
                float t = startAt + Elapsed * speed;
                return speed >= 0 ? t < length : t > 0;
            }
        }
    }

    /// <summary>Legacy animation: a clip plays for its nominal time and is then done.</summary>
    public partial class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new state here, so this never gives null, unlike Unity,
                // which gives null for a clip the component lacks.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { clip = new AnimationClip { name = name } };
                return s;
            }
        }
        public bool isPlaying { get { return states.Values.Any(s => s.Running); } }
        public bool Play() { return Play(clip != null ? clip.name : "default"); }
        public bool Play(string name)
        {
            foreach (var other in states.Values) other.playing = false;
            var s = this[name];
            if (!s.playing) s.startAt = s.speed >= 0 ? 0 : s.length;
            s.startTime = Time.time;
            s.playing = true;
            return true;
        }
        public void Stop() { foreach (var s in states.Values) s.playing = false; }
        public void Stop(string name) { if (states.ContainsKey(name)) states[name].playing = false; }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }

    public partial struct AnimatorStateInfo
    {
        internal string stateName;
        internal float elapsed;
        public float normalizedTime { get { return elapsed / AnimationClip.NominalLength; } }
        public float length { get { return AnimationClip.NominalLength; } }
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
    }

    /// <summary>Keeps its parameters and the state last played; a state lasts the nominal clip time.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateStart;
        public float speed { get; } = 1f;
        void Enter(string s) { state = s; stateStart = Time.time; }
        public void SetTrigger(string name) { parameters[name] = true; Enter(name); }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool v) { parameters[name] = v; Enter(name); }
        public void SetInteger(string name, int v) { parameters[name] = v; Enter(name + v); }
        public void SetInteger(int id, int v) { SetInteger(id.ToString(), v); }
        public void SetBool(int id, bool v) { SetBool(id.ToString(), v); }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        /// <summary>
        /// The layer and normalizedTime are ignored, so the state always starts from zero, whereas
        /// Unity starts it at the given normalized time.
        /// </summary>
        public void Play(string name, int layer = -1, float normalizedTime = 0) { Enter(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = state, elapsed = (Time.time - stateStart) * speed }; }
        /// <summary>
        /// string.GetHashCode can differ from one run to the next on .NET Core, unlike Unity, whose
        /// hash for a given name is stable.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public partial class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    /// <summary>Plays nothing; a clip counts as playing for its nominal length.</summary>
    public partial class AudioSource : Behaviour
    {
        float playStart = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get { return clip != null && (loop ? playStart > float.NegativeInfinity : Time.time - playStart < clip.length); } }
        public void Play() { playStart = Time.time; }
        public void PlayDelayed(float delay) { playStart = Time.time + delay; }
        public void PlayOneShot(AudioClip c, float scale = 1f) { }
        public void Stop() { playStart = float.NegativeInfinity; }
    }
    public partial class AudioListener : Behaviour { }

    public partial class Camera : Behaviour
    {
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
        public static Camera[] allCameras { get { return (Camera[])FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float depth { get; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// The point comes back unchanged, with none of the projection Unity's camera applies.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(); }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public partial class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public partial class Collider2D : Behaviour { }
    public partial class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

    public partial class Renderer : Component
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } }
    }
    public partial class MeshRenderer : Renderer { }

    public partial class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Emit(int count) { emitted += count; }
    }

    public partial class Material : Object
    {
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetFloat(string n, float v) { }
    }
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    /// <summary>A blank image of its size: pixels are not kept.</summary>
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) { }
    }
}

namespace UnityEngine
{
    public partial class TextMesh : Component { public string text { get; set; } }
    public partial class ParticleEmitter : Component { public bool emit { get; set; } }
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }
    /// <summary>No colliders are simulated: a raycast hits nothing.</summary>
    public static partial class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
    }
    /// <summary>Runs at once: there is no separate Android UI thread here.</summary>
    public delegate void AndroidJavaRunnable();
}
