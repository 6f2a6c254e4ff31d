// Stand-in for the Unity engine's player loop: the life cycle, messages, invokes, coroutines, scenes and virtual time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Runtime
    {
        /// <summary>Virtual seconds one frame lasts.</summary>
        public const float FrameStep = 1f / 60f;
        public static float time, unscaledTime;
        public static int frameCount;
        public static string loadedLevelName = "";
        /// <summary>The scenes loaded since the last single load, the additive ones after it.</summary>
        public static readonly List<string> loadedScenes = new List<string>();
        public static int loadedLevel = -1;
        /// <summary>Set when the program should stop, with the reason.</summary>
        public static string ended;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<LevelLoad> loads = new List<LevelLoad>();
        static List<MonoBehaviour> deferredAwake;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
        class LevelLoad { public string name; public bool additive; public AsyncOperation op; }

        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }

        /// <summary>Plays a clip of the given length, looping, as the art of a scene would (a builder's call).</summary>
        public static void LoopClip(Animation anim, string clip, float seconds)
        {
            anim[clip].clip.lengthField = seconds;
            anim[clip].wrapMode = WrapMode.Loop;
            anim.Play(clip);
        }

        /// <summary>Makes (or finds) the object at a '/' path, from a root or below a parent, as a blank placeholder
        /// standing in for a scene's art: Find below it makes the paths the code asks for, GetComponent adds what it asks for.</summary>
        public static GameObject Placeholder(string path, Transform parent = null)
        {
            Transform t = parent;
            foreach (var part in path.Split('/'))
            {
                Transform next = t == null ? Roots().FirstOrDefault(r => r.name == part)?.transform : t.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    var go = new GameObject(part) { placeholder = true };
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        public static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }
        public static IEnumerable<GameObject> Roots() { return Live().Where(o => o.transform.parent == null); }

        public static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = a.GetType(name); } catch { }
                if (t != null) return t;
            }
            return null;
        }

        // ---- components and the life cycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.Attach(go);
            go.components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy)
            {
                if (deferredAwake != null) deferredAwake.Add(mb);
                else Wake(mb);
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (mb.enabledField && !mb.onEnabled && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.asset || before == go.activeInHierarchy) return;
            bool now = go.activeInHierarchy;
            foreach (var mb in Hierarchy(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (now)
                {
                    if (deferredAwake != null) deferredAwake.Add(mb); else Wake(mb);
                }
                else Sleep(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledField) Wake(mb); else Sleep(mb);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        // ---- reflection calls ----
        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a method by name as the engine would; an exception is logged, as Unity does, and the frame goes on.</summary>
        public static object Call(object target, string name, object arg, bool returnRoutine)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            object result = null;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            var routine = result as IEnumerator;
            if (routine != null && !returnRoutine && target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)target, routine);
                return null;
            }
            return result;
        }

        static object Convert(object arg, Type t)
        {
            if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(arg)) return arg;
            try { return System.Convert.ChangeType(arg, t); } catch { return t.IsValueType ? Activator.CreateInstance(t) : null; }
        }

        /// <summary>
        /// Exceptions are only written to standard output here, whereas Unity reports an exception
        /// thrown by a script message through its own log, where log handlers and the console see
        /// it.
        /// </summary>
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool any = false;
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (Method(c.GetType(), name) == null) continue;
                any = true;
                Call(c, name, value, false);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }

        // ---- finding ----
        /// <summary>An active object by name; with '/', the object at the end of that path of names
        /// (from a root when the path starts with '/').</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var parts = name.Trim('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (var go in Roots().SelectMany(Hierarchy))
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!fromRoot || t.parent == null)) return go;
            }
            return null;
        }

        // ---- copies and destruction ----
        internal static Object Clone(Object original, Transform parent)
        {
            var go = original as GameObject;
            if (go == null)
            {
                var comp = original as Component;
                if (comp != null) return ((GameObject)Clone(comp.gameObject, parent)).GetComponent(comp.GetType());
                // An Object that is neither a GameObject nor a Component comes back as the same
                // instance in this stub, unlike Unity's Instantiate, which returns a new copy of
                // it.
                return original;
            }
            var map = new Dictionary<object, object>();
            var copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            // Fields are copied first, then the copies wake, as Unity deserialises before Awake.
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            var woken = Hierarchy(copy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            if (deferredAwake != null) deferredAwake.AddRange(woken);
            else foreach (var mb in woken) Wake(mb);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, false) { placeholder = src.placeholder, tag = src.tag, layer = src.layer };
            dst.activeSelfField = src.activeSelfField;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.Attach(dst);
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Object)) continue;
                    // Every instance field is copied, including private ones without
                    // SerializeField, and only arrays of non-primitive elements get a new array,
                    // so lists and other reference-type fields are shared by the original and the
                    // copy. Unity copies only serialized fields, gives the copy its own lists and
                    // serializable objects, and leaves non-serialized fields at their initial
                    // values.
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            if (dst is Behaviour) ((Behaviour)dst).enabledField = ((Behaviour)src).enabledField;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            var arr = v as Array;
            if (arr != null && !arr.GetType().GetElementType().IsPrimitive)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            return v;
        }

        static void FlushAwake()
        {
            while (deferredAwake != null)
            {
                var list = deferredAwake;
                deferredAwake = null;
                foreach (var mb in list) Wake(mb);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                coroutines.RemoveAll(r => r.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // ---- invokes and coroutines ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float t, float repeat) { invokes.Add(new Invocation { owner = mb, method = name, due = time + t, repeat = repeat }); }
        internal static void CancelInvoke(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.owner == mb && (name == null || i.method == name)); }
        internal static bool IsInvoking(MonoBehaviour mb, string name) { return invokes.Exists(i => i.owner == mb && i.method == name); }

        // Only a coroutine started by its method's name can be stopped by that name.
        internal static void StopCoroutine(MonoBehaviour mb, string name) { foreach (var co in coroutines) if (co.owner == mb && co.method == name) co.stopped = true; }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method = null)
        {
            var co = new Coroutine { owner = mb, method = method };
            co.stack.Push(routine);
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.stopped)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitStart = time;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            var s = w as WaitForSeconds;
            if (s != null) return time >= co.waitStart + s.seconds - 1e-5f;
            var www = w as WWW;
            if (www != null) return www.isDone;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            var other = w as Coroutine;
            if (other != null) return other.done || other.stopped;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.stopped || co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped |= !co.done; coroutines.Remove(co); continue; }
                if (!Ready(co, endOfFrame)) continue;
                Advance(co);
                if (co.done || co.stopped) coroutines.Remove(co);
            }
        }

        // ---- scenes ----
        internal static AsyncOperation LoadLevel(string name, bool additive)
        {
            var op = new AsyncOperation();
            loads.Add(new LevelLoad { name = name, additive = additive, op = op });
            return op;
        }

        public static int LevelIndex(string name) { return sceneOrder.IndexOf(name); }

        static void DoLoad(LevelLoad l)
        {
            Console.WriteLine("LoadLevel: " + l.name + (l.additive ? " (additive)" : ""));
            Action build;
            if (!scenes.TryGetValue(l.name, out build))
            {
                ended = "the scene " + l.name + " has no builder yet; the run ends here";
                Console.WriteLine(ended);
                l.op.isDone = true;
                return;
            }
            if (!l.additive) loadedScenes.Clear();
            loadedScenes.Remove(l.name);
            loadedScenes.Add(l.name);
            if (!l.additive)
            {
                foreach (var root in Roots().Where(r => !r.keepOnLoad).ToList()) DestroyNow(root);
                loadedLevelName = l.name;
                loadedLevel = LevelIndex(l.name);
            }
            deferredAwake = new List<MonoBehaviour>();
            try { build(); }
            catch (Exception e) { LogException(e); }
            FlushAwake();
            l.op.progress = 1f;
            l.op.isDone = true;
            if (!l.additive)
                foreach (var mb in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                    if (mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", loadedLevel, false);
        }

        /// <summary>Loads the first scene now, as the player does at start.</summary>
        public static void Start(string scene) { DoLoad(new LevelLoad { name = scene, op = new AsyncOperation() }); }

        // ---- the frame ----
        static IEnumerable<MonoBehaviour> Running()
        {
            return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => !m.destroyed && m.enabledField && m.gameObject.activeInHierarchy).ToList();
        }

        public static void Frame()
        {
            frameCount++;
            // Virtual time advances by exactly FrameStep times Time.timeScale each frame, and
            // unscaled time by FrameStep, whatever the wall clock does. Unity instead uses the
            // measured real frame time. At timeScale 1, 60 frames add one second.
            time += FrameStep * Time.timeScale;
            unscaledTime += FrameStep;
            foreach (var mb in Running()) if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }
            // FixedUpdate runs exactly once per frame, directly before each script's own Update.
            // Unity runs it on its own fixed timestep (0.02 seconds by default), zero or more
            // times per frame, and for all scripts before any Update.
            foreach (var mb in Running()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) { Call(mb, "FixedUpdate", null, false); Call(mb, "Update", null, false); }
            foreach (var inv in invokes.Where(i => i.due <= time + 1e-5f).ToList())
            {
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null, false);
            }
            RunCoroutines(false);
            foreach (var mb in Running()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, false);
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => d.Value <= time + 1e-5f).ToList()) { destroys.Remove(d); DestroyNow(d.Key); }
            foreach (var l in loads.ToList()) { loads.Remove(l); DoLoad(l); }
        }

        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < n && ended == null; i++) Frame();
        }

        /// <summary>Sends OnApplicationPause to every script, as the player does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in Running()) Call(mb, "OnApplicationPause", paused, false);
        }
    }
}

namespace UnityEngine
{
    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float waitStart;
        internal bool done, stopped;
    }
    public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
