// Stand-in for the Unity engine's static services: application, time, screen, input, logging, saved prefs and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese, English, Unknown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape, Return, Space, Backspace, Menu, Home, Mouse0, Mouse1 }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Application
    {
        static string dataFolder;
        /// <summary>The folder for persistentDataPath and PlayerPrefs: the GAME_DATA environment variable, else ./playerdata.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "playerdata");
                    Directory.CreateDirectory(dataFolder);
                }
                return dataFolder;
            }
        }
        public static string dataPath { get { return persistentDataPath; } }
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string streamingAssetsPath { get { return persistentDataPath; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
        public static string unityVersion { get { return "4.6.0"; } }
        public static string loadedLevelName { get { return Runtime.loadedLevelName; } }
        public static int loadedLevel { get { return Runtime.loadedLevel; } }
        public static bool isLoadingLevel { get { return false; } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Runtime.ended = "quit"; }
        public static void LoadLevel(string name) { Runtime.LoadLevel(name, false); }
        public static void LoadLevel(int index) { LoadLevel(Runtime.LevelName(index)); }
        public static void LoadLevelAdditive(string name) { Runtime.LoadLevel(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return Runtime.LoadLevel(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Runtime.LoadLevel(name, true); }
        public static void CaptureScreenshot(string file) { }
        public static void ExternalCall(string fn, params object[] args) { }
    }

    public static partial class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get { return Runtime.FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return Runtime.FrameStep; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return Runtime.FrameStep; } set { } }
        public static float time { get { return Runtime.time; } }
        public static float unscaledTime { get { return Runtime.unscaledTime; } }
        public static float timeSinceLevelLoad { get { return Runtime.time; } }
        public static float realtimeSinceStartup { get { return Runtime.unscaledTime; } }
        public static int frameCount { get { return Runtime.frameCount; } }
    }

    public static partial class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static float dpi { get { return 320; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool full) { }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>No keys here: the player front sends taps straight to the objects, and a tap holds the mouse
    /// button down in the frame it runs and lets it up in the next.</summary>
    public static partial class Input
    {
        /// <summary>The frame the player front's last tap pressed in.</summary>
        public static int tapFrame = -2;
        public static Vector3 mousePosition { get { return position; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static Touch GetTouch(int i) { return new Touch(); }
        public static bool GetMouseButton(int b) { return b == 0 && (held || Time.frameCount == tapFrame); }
        public static bool GetMouseButtonDown(int b) { return b == 0 && Time.frameCount == tapFrame; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && (Time.frameCount == tapFrame + 1 && !held || Time.frameCount == upFrame); }
        public static bool GetKey(KeyCode k) { return false; }
        public static bool GetKeyDown(KeyCode k) { return false; }
        public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool GetKeyDown(string k) { return false; }
        public static float GetAxis(string axis) { return 0; }
    }

    public static partial class Debug
    {
        /// <summary>Set false to keep the game's own log lines off standard output.</summary>
        public static bool enabled = Environment.GetEnvironmentVariable("GAME_LOG") != "0";
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { if (enabled) Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (enabled) Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { if (enabled) Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Runtime.LogException(e); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default(Color), float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default(Color), float d = 0) { }
        public static void Break() { }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
                        }
                }
                return values;
            }
        }
        static void Put(string key, string value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n"))); }
        public static void SetInt(string key, int value) { Put(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Put(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }
        public static int GetInt(string key, int def = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : def; }
        public static float GetFloat(string key, float def = 0) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : def; }
        public static string GetString(string key, string def = "") { string v; return Values.TryGetValue(key, out v) ? v : def; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static partial class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Device"; } }
        public static string deviceName { get { return "standin"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
    }

    public static partial class iPhoneSettings { public static string systemVersion { get { return "7.0"; } } }

    public static partial class Handheld
    {
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void Vibrate() { }
    }

    public static partial class Caching
    {
        static readonly HashSet<string> cached = new HashSet<string>();
        internal static void Add(string url, int version) { cached.Add(url + "#" + version); }
        public static bool IsVersionCached(string url, int version) { return cached.Contains(url + "#" + version); }
        public static bool CleanCache() { cached.Clear(); return true; }
        public static bool ready { get { return true; } }
        public static long maximumAvailableDiskSpace { get; set; }
    }

    /// <summary>No colliders are simulated: a ray hits only the collider of the object under the front's finger.</summary>
    public static partial class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Touched(out hit); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Touched(out hit); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { return Touched(out hit); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity) { return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int mask = -1) { return new RaycastHit[0]; }
    }

    /// <summary>Assets from Resources/: a registered prefab, else a blank placeholder (missing art).</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        /// <summary>Registers what a prefab holds beyond a blank placeholder: its components, made by the program's prefab builders.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; cache.Remove(path); }

        public static Object Load(string path)
        {
            return Load(path, path.Contains("Images/") ? typeof(Texture2D) : typeof(GameObject));
        }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (cache.TryGetValue(path + ":" + type.Name, out o)) return o;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var go = new GameObject(path.Split('/').Last(), true) { placeholder = true };
                Action<GameObject> build;
                if (prefabs.TryGetValue(path, out build)) build(go);
                o = go;
            }
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2) { name = path };
            else if (type == typeof(AudioClip)) o = new AudioClip { name = path };
            else if (type == typeof(TextAsset)) o = new TextAsset { name = path };
            else if (type == typeof(Material)) o = new Material((Shader)null) { name = path };
            else o = null;
            if (o != null) cache[path + ":" + type.Name] = o;
            return o;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static Object[] LoadAll(string path, Type type) { return new Object[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
        public static void UnloadAsset(Object o) { }
    }

    public partial class TextAsset : Object { public string text { get { return ""; } } public byte[] bytes { get { return new byte[0]; } } }

    public partial class GUIStyleState { public Color textColor; public Texture2D background; }
    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    /// <summary>Immediate-mode GUI draws nothing here; a button is never pressed.</summary>
    public static partial class GUI
    {
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        public static GUISkin skin = new GUISkin();
        public static bool Button(Rect r, string text) { return false; }
        public static bool Button(Rect r, string text, GUIStyle style) { return false; }
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static void Box(Rect r, string text) { }
        public static string TextArea(Rect r, string text) { return text; }
        public static string TextField(Rect r, string text) { return text; }
        public static void DrawTexture(Rect r, Texture t) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend, float aspect) { }
        public static Vector2 BeginScrollView(Rect r, Vector2 pos, Rect view) { return pos; }
        public static void EndScrollView() { }
    }
    public partial class GUISkin { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textArea = new GUIStyle(); }
    public partial class GUILayoutOption { }
    public static partial class GUILayout
    {
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) { return false; }
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
    }
    public static partial class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
        public static string systemCopyBuffer { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type u) { } }
    [AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.All)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int n) { } }
    [AttributeUsage(AttributeTargets.All)] public class ContextMenu : Attribute { public ContextMenu(string t) { } }
}
