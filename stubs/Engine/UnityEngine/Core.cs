// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy, without rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// The stub prints the short type name, while Unity's ToString prints the full one, such as
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        string _name;
        internal bool destroyed;
        static int nextId;
        readonly int id = ++nextId;

        public virtual string name { get { return _name; } set { _name = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj, float t = 0f) { Runtime.Destroy(obj, t); }
        /// <summary>
        /// allowAssets is ignored and anything is destroyed at once, whereas Unity refuses to
        /// destroy an asset unless allowAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets = false) { Runtime.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
        public static Object Instantiate(Object original) { return Runtime.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Runtime.Clone(original, null);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original, null); }
        /// <summary>
        /// Only components are searched, so asking for typeof(GameObject) finds nothing here,
        /// whereas Unity returns the active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) { return Runtime.Live().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        /// <summary>Made from a blank placeholder (missing art): Find makes missing children, GetComponent adds missing components.</summary>
        internal bool placeholder;
        /// <summary>A prefab asset: not part of the running scene.</summary>
        internal bool asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            asset = isAsset;
            var tr = new Transform();
            tr.Attach(this);
            components.Add(tr);
            if (!isAsset) Runtime.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelfField && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            Runtime.ActiveChanged(this, before);
        }
        public void SetActiveRecursively(bool value) { SetActive(value); foreach (Transform c in transform) c.gameObject.SetActiveRecursively(value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Runtime.AddComponent(this, type); }
        public Component AddComponent(string className) { return AddComponent(Runtime.FindType(className)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // Unlike Unity, which gives null for a missing component, a placeholder object adds
            // the component and returns it.
            if (placeholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// As in GetComponent, a placeholder falls back to adding the component, where Unity would
        /// give null.
        /// </summary>
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault() ?? (placeholder ? GetComponent(type) : null); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy && !asset) return;
            list.AddRange(components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (Transform c in transform) c.gameObject.Collect(type, includeInactive, list);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Runtime.SendMessage(this, methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            // The stub always sends with DontRequireReceiver, so options is never applied, whereas
            // Unity logs an error under RequireReceiver when no object in the hierarchy has the
            // method.
            Runtime.SendMessage(this, methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform c in transform.Cast<Transform>().ToList()) c.gameObject.BroadcastMessage(methodName, value, options);
        }

        /// <summary>Finds an active object by name, or by a path from a root object.</summary>
        public static GameObject Find(string name) { return Runtime.Find(name); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public partial class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }

        public Animation animation { get { return owner.animation; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Camera camera { get { return owner.camera; } }
    }

    public partial class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField == value) return; enabledField = value; Runtime.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Runtime.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var r = (IEnumerator)Runtime.Call(this, methodName, value, true);
            return r == null ? null : Runtime.StartCoroutine(this, r, methodName);
        }
        public void StopCoroutine(string methodName) { Runtime.StopCoroutine(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public partial class Transform : Component, IEnumerable
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            bool before = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentField != null) parentField.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            // Only the world position is kept, whereas Unity's worldPositionStays also keeps world
            // rotation and scale.
            if (worldPositionStays) position = world;
            Runtime.ActiveChanged(gameObject, before);
        }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// A root gives 0 here, whereas Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentField == null ? 0 : parentField.children.IndexOf(this); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }

        /// <summary>Finds a child by a '/' path. On an object made from a placeholder a missing path is made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (next == null)
                {
                    // Unity's Find gives null for a missing child; here, only under a placeholder,
                    // the child is made, inheriting the asset flag.
                    if (!t.gameObject.placeholder) return null;
                    var go = new GameObject(part, t.gameObject.asset) { placeholder = true };
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 position
        {
            // Parent rotation is ignored in both directions: only parent position and lossy scale
            // apply, whereas Unity also rotates by the parent. For example, a parent at (1,0,0)
            // with scale (2,2,2) and a child at local (1,0,0) gives world (3,0,0) even if the
            // parent is turned.
            get { return parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
            set { localPosition = parentField == null ? value : Vector3.Scale(value - parentField.position, Inverse(parentField.lossyScale)); }
        }
        /// <summary>
        /// A zero scale axis maps to 0 rather than infinity, so setting a position under a
        /// flattened parent zeroes that local axis.
        /// </summary>
        static Vector3 Inverse(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }
        public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        /// <summary>
        /// Like position, this ignores rotation, whereas Unity's InverseTransformPoint also undoes
        /// it.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Scale(p - position, Inverse(lossyScale)); }
    }
}
