// Stand-in for the Unity engine's built-in components: animation, audio, cameras, colliders, renderers and assets, with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend, Additive }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class AnimationClip : Object
    {
        /// <summary>Every clip lasts this nominal time: the art that would say otherwise is missing.</summary>
        public const float NominalLength = 0.5f;
        internal float lengthField = NominalLength;
        public float length { get { return lengthField; } }
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent e) { }
    }
    public partial class AnimationEvent { public string functionName; public float time; public int intParameter; public string stringParameter; }

    public partial class AnimationState
    {
        internal float startTime = float.NegativeInfinity, startAt;
        internal bool playing;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        public bool enabled { get { return playing; } set { playing = value; } }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public int layer { get; set; }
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
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public static implicit operator bool(AnimationState s) { return s != null; }
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) return true;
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
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }
        public bool isPlaying { get { return states.Values.Any(s => s.Running); } }
        public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].Running; }
        public bool Play() { return Play(clip != null ? clip.name : "default"); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            foreach (var other in states.Values) other.playing = false;
            var s = this[name];
            if (!s.playing) s.startAt = s.speed >= 0 ? 0 : s.length;
            s.startTime = Time.time;
            s.playing = true;
            return true;
        }
        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string name, float fade = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name); }
        public AnimationState PlayQueued(string name, QueueMode q = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(name); return this[name]; }
        public AnimationState CrossFadeQueued(string name, float fade = 0.3f, QueueMode q = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(name); return this[name]; }
        public void Stop() { foreach (var s in states.Values) s.playing = false; }
        public void Stop(string name) { if (states.ContainsKey(name)) states[name].playing = false; }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        public void Rewind(string name) { this[name].time = 0; }
        public void Sample() { }
        public void Blend(string name, float weight = 1f, float fade = 0.3f) { }
        public int GetClipCount() { return states.Count; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public void RemoveClip(string name) { states.Remove(name); }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }

    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get { return new AnimationClip[0]; } } }

    public partial struct AnimatorStateInfo
    {
        internal string stateName;
        internal float elapsed;
        public float normalizedTime { get { return elapsed / AnimationClip.NominalLength; } }
        public float length { get { return AnimationClip.NominalLength; } }
        public int nameHash { get { return Animator.StringToHash(stateName ?? ""); } }
        public int fullPathHash { get { return nameHash; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
        public bool IsTag(string tag) { return false; }
    }

    /// <summary>Keeps its parameters and the state last played; a state lasts the nominal clip time.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateStart;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        void Enter(string s) { state = s; stateStart = Time.time; }
        public void SetTrigger(string name) { parameters[name] = true; Enter(name); }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool v) { parameters[name] = v; Enter(name); }
        public void SetInteger(string name, int v) { parameters[name] = v; Enter(name + v); }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        public void SetInteger(int id, int v) { SetInteger(id.ToString(), v); }
        public void SetBool(int id, bool v) { SetBool(id.ToString(), v); }
        public void SetTrigger(int id) { SetTrigger(id.ToString()); }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0; }
        public void Play(string name, int layer = -1, float normalizedTime = 0) { Enter(name); }
        public void CrossFade(string name, float t, int layer = -1) { Enter(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = state, elapsed = (Time.time - stateStart) * speed }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return GetCurrentAnimatorStateInfo(layer); }
        public bool IsInTransition(int layer) { return false; }
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public partial class AudioClip : Object
    {
        public float length { get { return 1f; } }
        public int samples { get { return 44100; } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
    }

    /// <summary>Plays nothing; a clip counts as playing for its nominal length.</summary>
    public partial class AudioSource : Behaviour
    {
        float playStart = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; }
        public float time { get { return isPlaying ? Time.time - playStart : 0; } set { playStart = Time.time - value; } }
        public bool isPlaying { get { return clip != null && (loop ? playStart > float.NegativeInfinity : Time.time - playStart < clip.length); } }
        public void Play() { playStart = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { playStart = Time.time + delay; }
        public void PlayOneShot(AudioClip c, float scale = 1f) { }
        public void Stop() { playStart = float.NegativeInfinity; }
        public void Pause() { }
    }
    public partial class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

    public partial class Camera : Behaviour
    {
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return (Camera[])FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } set { } }
        public float aspect { get; set; } = 640f / 1136f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float pixelWidth { get { return Screen.width; } }
        public float pixelHeight { get { return Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return p; }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
        public Ray ViewportPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
        public void Render() { }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
    }
    public partial class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public partial class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public partial class MeshCollider : Collider { }
    public partial class Collider2D : Behaviour { }
    public partial class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 center { get; set; } public Vector2 offset { get; set; } }
    public partial class Rigidbody : Component { public bool isKinematic { get; set; } public bool useGravity { get; set; } public Vector3 velocity { get; set; } }

    public partial class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }
    public partial class ParticleRenderer : Renderer { }
    public partial class LineRenderer : Renderer { }
    public partial class TrailRenderer : Renderer { }
    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }
    public partial class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
    public partial class Light : Behaviour { public Color color { get; set; } public float intensity { get; set; } }

    public partial class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get { return false; } }
        public bool loop { get; set; }
        public float duration { get { return AnimationClip.NominalLength; } }
        public float playbackSpeed { get; set; } = 1f;
        public float startDelay { get; set; }
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; }
        public float startLifetime { get; set; }
        public Color startColor { get; set; }
        public bool enableEmission { get; set; } = true;
        public int particleCount { get { return 0; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { }
        public void Pause(bool withChildren) { }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart = true) { }
        public void Emit(int count) { emitted += count; }
    }

    public partial class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public partial class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; } }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
        public Color GetColor(string n) { return color; }
        public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; }
        public Texture GetTexture(string n) { return mainTexture; }
        public void SetFloat(string n, float v) { }
        public float GetFloat(string n) { return 0; }
        public bool HasProperty(string n) { return true; }
        public void SetTextureOffset(string n, Vector2 o) { mainTextureOffset = o; }
    }
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }
    /// <summary>A blank image of its size: pixels are not kept.</summary>
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public TextureFormat format { get { return TextureFormat.RGBA32; } }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
        public void Apply(bool mip) { }
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) { return Color.clear; }
        public Color[] GetPixels() { return new Color[width * height]; }
        public void SetPixels(Color[] c) { }
        public void ReadPixels(Rect r, int x, int y) { }
        public void ReadPixels(Rect r, int x, int y, bool mip) { }
        public byte[] EncodeToPNG() { return new byte[0]; }
        public void Resize(int w, int h) { width = w; height = h; }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
    }
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
    }
    public partial class Sprite : Object { public Texture2D texture { get; set; } public Rect rect { get; set; } }
    public partial class Font : Object { public Material material { get; set; } }
}

namespace UnityEngine
{
    public partial class TextMesh : Component { public string text { get; set; } public Color color { get; set; } }
    public partial class ParticleEmitter : Component { public bool emit { get; set; } }
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }
    /// <summary>No colliders are simulated: a raycast hits nothing.</summary>
    public static partial class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
    }
    /// <summary>Runs at once: there is no separate Android UI thread here.</summary>
    public delegate void AndroidJavaRunnable();
}
