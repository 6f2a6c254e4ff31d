// Stand-in for the Unity engine's static services: application, time, screen, input, logging and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum KeyCode { Escape }
    public enum AndroidActivityIndicatorStyle { Large }

    public static partial class Application
    {
        static string dataFolder;
        /// <summary>The folder for persistentDataPath: the GAME_DATA environment variable, else ./playerdata.</summary>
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
        /// <summary>
        /// The same folder as persistentDataPath, unlike Unity, where dataPath is the game's own
        /// data folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get { return Runtime.loadedLevelName; } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void LoadLevel(string name) { Runtime.LoadLevel(name, false); }
        public static void LoadLevelAdditive(string name) { Runtime.LoadLevel(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return Runtime.LoadLevel(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Runtime.LoadLevel(name, true); }
    }

    public static partial class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get { return Runtime.FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return Runtime.FrameStep; } }
        public static float time { get { return Runtime.time; } }
        public static float realtimeSinceStartup { get { return Runtime.unscaledTime; } }
        public static int frameCount { get { return Runtime.frameCount; } }
    }

    public static partial class Screen
    {
        /// <summary>
        /// Always 640 by 1136 here, whatever the display, unlike Unity, which reports the actual
        /// screen size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static bool fullScreen { get; set; }
    }

    /// <summary>No keys here: the player front sends taps straight to the objects, and a tap holds the mouse
    /// button down in the frame it runs and lets it up in the next.</summary>
    public static partial class Input
    {
        /// <summary>The frame the player front's last tap pressed in.</summary>
        public static int tapFrame = -2;
        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Always 0, unlike Unity, which counts the fingers on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetMouseButton(int b) { return b == 0 && (held || Time.frameCount == tapFrame); }
        public static bool GetMouseButtonDown(int b) { return b == 0 && Time.frameCount == tapFrame; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && (Time.frameCount == tapFrame + 1 && !held || Time.frameCount == upFrame); }
        public static bool GetKeyDown(KeyCode k) { return false; }
    }

    public static partial class Debug
    {
        /// <summary>Set false to keep the game's own log lines off standard output.</summary>
        public static bool enabled = Environment.GetEnvironmentVariable("GAME_LOG") != "0";
        public static void Log(object message) { if (enabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (enabled) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (enabled) Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Runtime.LogException(e); }
    }

    public static partial class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Device"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
    }

    public static partial class Handheld
    {
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
    }

    public static partial class Caching
    {
        static readonly HashSet<string> cached = new HashSet<string>();
        internal static void Add(string url, int version) { cached.Add(url + "#" + version); }
        public static bool IsVersionCached(string url, int version) { return cached.Contains(url + "#" + version); }
        public static bool CleanCache() { cached.Clear(); return true; }
    }

    /// <summary>No colliders are simulated: a ray hits only the collider of the object under the front's finger.</summary>
    public static partial class Physics
    {
        /// <summary>
        /// The ray and distance are ignored, unlike Unity, which casts the ray through the scene's
        /// colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Touched(out hit); }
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
            // Without a type, Unity loads any asset at the path; here the type is chosen from
            // "Images/" in the path.
            return Load(path, path.Contains("Images/") ? typeof(Texture2D) : typeof(GameObject));
        }
        /// <summary>
        /// A path with nothing behind it still gives a blank object or asset, unlike Unity, which
        /// gives null for a missing resource; only an unlisted type gives null here.
        /// </summary>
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
            else if (type == typeof(Material)) o = new Material { name = path };
            else o = null;
            if (o != null) cache[path + ":" + type.Name] = o;
            return o;
        }
        /// <summary>
        /// Done at once, with nothing unloaded, unlike Unity, where the operation finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }

    public partial class TextAsset : Object { public string text { get { return ""; } } }

    public partial class GUIStyleState { public Color textColor; }
    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }
    public enum ScaleMode { StretchToFill }
    public enum EventType { Repaint }
    /// <summary>OnGUI is never called here; the one event there is, is a repaint.</summary>
    public partial class Event { public static readonly Event current = new Event(); public EventType type; }

    /// <summary>Immediate-mode GUI draws nothing here; a button is never pressed.</summary>
    public static partial class GUI
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        /// <summary>
        /// Always false, unlike Unity, which returns true in the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect r, string text) { return false; }
        public static string TextArea(Rect r, string text) { return text; }
        public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend, float aspect) { }
        public static Vector2 BeginScrollView(Rect r, Vector2 pos, Rect view) { return pos; }
        public static void EndScrollView() { }
    }
    public partial class GUILayoutOption { }
    public static partial class GUILayout
    {
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) { return false; }
    }
    public static partial class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
    }

    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
