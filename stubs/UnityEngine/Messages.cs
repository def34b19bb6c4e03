// Plumbing of the UnityEngine stand-in (no Unity counterpart): finds script methods by name, as Unity's messages,
// SendMessage, Invoke and StartCoroutine(string) do: any access, declared in the class or a base class.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

        // the most derived declarations of that name, taking 0 or 1 parameter
        static MethodInfo[] All(Type type, string name)
        {
            if (s_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Exists(o => SameParameters(o, m))) list.Add(m);
            return s_cache[(type, name)] = list.ToArray();
        }
        static bool SameParameters(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
        }

        /// <summary>A method taking the value (or nothing); with no value, a parameterless one first.</summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in All(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (value == null) return m; none = none ?? m; }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) { if (value != null) return m; none = none ?? m; }
            }
            return none;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { EngineHost.Report(e); return null; }
        }

        /// <summary>Sends a Unity message (Awake, Update, OnLevelWasLoaded...) if the script has it.</summary>
        internal static object Send(object target, string name, object value = null)
        {
            foreach (MethodInfo m in All(target.GetType(), name))
                if (m.GetParameters().Length == (value == null ? 0 : 1))
                    return Invoke(target, m, value == null ? null : new[] { value });
            return null;
        }
    }
}
