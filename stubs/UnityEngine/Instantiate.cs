// Plumbing of Object.Instantiate in the UnityEngine stand-in: clones a GameObject hierarchy (or a component's
// object), copying public and [SerializeField] fields as Unity serializes them; references to objects inside the
// original hierarchy, [Serializable] structs and classes included, point at their clones; others stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = EngineHost.Deferred(() =>
            {
                GameObject root = CreateTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
                return root;
            });
            return map[original];
        }

        static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_gameObject = go;
                go.m_components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.m_children)
            {
                Transform t = CreateTree(child.m_gameObject, map).transform;
                t.m_parent = go.transform;
                go.transform.m_children.Add(t);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            // This is a memberwise copy, so arrays, lists and class instances in the asset's
            // fields are shared with the original, whereas Unity serializes the asset and gives
            // the copy its own.
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // the field kinds Unity serializes: values, strings, engine objects, [Serializable] classes, arrays and lists
        static bool Serializable(Type t)
        {
            // Any struct qualifies in this stub, even one without [Serializable], whereas Unity
            // leaves such fields out of a copy.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            // Past eight levels the same instance is handed back, so a deeply nested
            // [Serializable] class object is shared between original and clone, which Unity does
            // not do.
            if (value == null || value is string || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (!type.IsPrimitive && !type.IsEnum) CopyFields(value, value, map, depth + 1); // a struct's references too
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList items)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            object plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, plain, map, depth + 1);
            return plain;
        }
    }
}
