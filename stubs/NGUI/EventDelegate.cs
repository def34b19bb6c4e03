// Stand-in for NGUI's EventDelegate: a callback given as a delegate or as a script plus a method name (called by
// reflection with its Parameters; serialized, so a cloned button calls its cloned script); two delegates are equal
// when they name the same target and method.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [System.Serializable]
    public class Parameter
    {
        public object value;
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters = new Parameter[0];
    Callback mCallback;

    EventDelegate() { }

    internal EventDelegate(Callback call)
    {
        mCallback = call;
        mMethodName = call.Method.Name;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        MethodInfo method = Method();
        int count = method == null ? 0 : method.GetParameters().Length;
        mParameters = new Parameter[count];
        for (int i = 0; i < count; i++) mParameters[i] = new Parameter();
    }

    public Parameter[] parameters { get { return mParameters; } }

    object target { get { return mCallback != null ? mCallback.Target : mTarget; } }

    // any access, declared in the class or a base class
    MethodInfo Method()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, flags);
            if (m != null) return m;
        }
        return null;
    }

    /// <summary>Calls the delegate; a destroyed target is skipped.</summary>
    public bool Execute()
    {
        if (target is Object o && !o) return false;
        if (mCallback != null) { mCallback(); return true; }
        MethodInfo method = mTarget == null ? null : Method();
        if (method == null) return false;
        object[] args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].value;
        try { method.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    /// <summary>Runs every delegate of the list; a delegate may add to or remove from the list meanwhile.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        if (!list.Contains(del)) list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate del)
    {
        return list != null && list.Remove(del);
    }

    public override bool Equals(object obj)
    {
        var other = obj as EventDelegate;
        return other != null && ReferenceEquals(target, other.target) && mMethodName == other.mMethodName;
    }

    public override int GetHashCode()
    {
        object t = target;
        return (t == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(t)) ^ (mMethodName ?? "").GetHashCode();
    }
}
