// Stand-in for NGUI: EventDelegate, a callback held in a list and run by Execute, made from a delegate or from a target and a method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public partial class EventDelegate
{
    public delegate void Callback();

    /// <summary>An argument for the named method; obj is passed as its value.</summary>
    [Serializable]
    public class Parameter
    {
        public Object obj;
    }

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;
    MethodInfo mMethod;
    Parameter[] mParameters;
    bool mCached;
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { set { mTarget = value; mCallback = null; mCached = false; } }
    public string methodName { set { mMethodName = value; mCallback = null; mCached = false; } }

    /// <summary>One entry for each argument the named method takes; null when it takes none.</summary>
    public Parameter[] parameters { get { Cache(); return mParameters; } }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCallback = null;
        mCached = false;
    }

    void Cache()
    {
        if (mCached) return;
        mCached = true;
        mMethod = null;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) { mParameters = null; return; }
        for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == mMethodName) { mMethod = m; break; }
        int count = mMethod == null ? 0 : mMethod.GetParameters().Length;
        if (count == 0) mParameters = null;
        else if (mParameters == null || mParameters.Length != count)
        {
            mParameters = new Parameter[count];
            for (int i = 0; i < count; i++) mParameters[i] = new Parameter();
        }
    }

    /// <summary>Calls the delegate, or the named method of the target if the target is still there.</summary>
    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        Cache();
        if (mTarget == null || mMethod == null) return;
        ParameterInfo[] infos = mMethod.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++) args[i] = Argument(mParameters[i].obj, infos[i].ParameterType);
        try { mMethod.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    static object Argument(Object obj, Type type)
    {
        if (obj != null && !type.IsInstanceOfType(obj))
        {
            if (type == typeof(GameObject) && obj is Component) return ((Component)obj).gameObject;
            if (typeof(Component).IsAssignableFrom(type) && obj is GameObject) return ((GameObject)obj).GetComponent(type);
            obj = null;
        }
        if (obj == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        return obj;
    }

    public override bool Equals(object other)
    {
        EventDelegate d = other as EventDelegate;
        if (d == null) return false;
        if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
        return mTarget == d.mTarget && mMethodName == d.mMethodName;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    /// <summary>Runs the callbacks the list holds when it is called, in order; one-shot ones are taken out as they run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null) continue;
            if (d.oneShot) list.Remove(d);
            d.Execute();
        }
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
        return Add(list, d);
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return d;
        list.Add(ev);
        return ev;
    }

    // ---- copies ----

    /// <summary>
    /// A callback list owned by one component. Instantiate here copies fields by reference, so a copy first shares
    /// the original's list; on first use it takes its own copy, with references into the copied objects moved
    /// over to the copies, as Unity's serialiser would have done.
    /// </summary>
    internal sealed class Owned
    {
        internal readonly Component owner;
        internal readonly List<EventDelegate> list;
        internal Owned(Component owner) : this(owner, new List<EventDelegate>()) { }
        internal Owned(Component owner, List<EventDelegate> list) { this.owner = owner; this.list = list; }
    }

    internal static List<EventDelegate> Own(Component self, ref Owned owned)
    {
        if (!ReferenceEquals(owned.owner, self))
        {
            List<EventDelegate> copy = new List<EventDelegate>();
            Transform from, to;
            CopiedRoots(owned.owner.transform, self.transform, out from, out to);
            foreach (EventDelegate d in owned.list) copy.Add(d == null ? null : d.CopyFor(from, to));
            owned = new Owned(self, copy);
        }
        return owned.list;
    }

    EventDelegate CopyFor(Transform from, Transform to)
    {
        EventDelegate d = new EventDelegate { oneShot = oneShot };
        MonoBehaviour owner = mCallback != null ? mCallback.Target as MonoBehaviour : null;
        if (mCallback != null && (owner == null || Moved(owner, from, to) == (Object)owner)) d.mCallback = mCallback;
        else if (mCallback != null) d.mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), Moved(owner, from, to), mCallback.Method);
        else
        {
            d.Set((MonoBehaviour)Moved(mTarget, from, to), mMethodName);
            if (parameters != null)
                for (int i = 0; i < mParameters.Length; i++) d.parameters[i].obj = Moved(mParameters[i].obj, from, to);
        }
        return d;
    }

    /// <summary>Finds the top of the copied tree: the copy and the original go up side by side while names match.</summary>
    static void CopiedRoots(Transform original, Transform copy, out Transform from, out Transform to)
    {
        from = original;
        to = copy;
        while (from.parent != null && to.parent != null && from.parent != to.parent && from.name == to.name)
        {
            from = from.parent;
            to = to.parent;
        }
    }

    /// <summary>The object in the copy standing where obj stands in the original, or obj itself when it is outside it.</summary>
    static Object Moved(Object obj, Transform from, Transform to)
    {
        if (obj == null || from == to) return obj;
        GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
        if (go == null || !go.transform.IsChildOf(from)) return obj;
        List<int> path = new List<int>();
        for (Transform t = go.transform; t != from; t = t.parent) path.Insert(0, t.GetSiblingIndex());
        Transform there = to;
        foreach (int i in path)
        {
            if (i >= there.childCount) return obj;
            there = there.GetChild(i);
        }
        if (obj is GameObject) return there.gameObject;
        return there.GetComponent(obj.GetType());
    }
}
