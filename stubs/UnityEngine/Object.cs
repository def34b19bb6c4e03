// Stand-in for UnityEngine.Object, Component and Behaviour (headless, no engine): the root of everything the engine
// owns, with Unity's "fake null" for destroyed objects, Destroy/Instantiate and component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal bool m_destroyed;
        int m_id = ++s_nextId;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.m_id = ++s_nextId; c.m_destroyed = false; return c; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
        public override int GetHashCode() { return m_id; }
        /// <summary>
        /// The type's short name is used here, as in "Cube (GameObject)", whereas Unity prints the
        /// full name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroyed at the end of the current frame (after LateUpdate), with OnDisable/OnDestroy.</summary>
        public static void Destroy(Object obj) { if (obj) EngineHost.ScheduleDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) EngineHost.DestroyNow(obj, true); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root hierarchy as kept in this stub, whereas Unity
            // only honours root objects and warns for a child.
            if (go) go.transform.root.gameObject.m_keepOnLoad = true;
        }
        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        /// <summary>The first live, active component of that type in the scene (not prefab templates).</summary>
        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched in this stub, so asking for typeof(GameObject) gives
            // null, whereas Unity returns a GameObject.
            foreach (GameObject go in EngineHost.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineHost.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public override string name { get { return m_gameObject?.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get { return m_gameObject?.tag; } set { m_gameObject.tag = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { m_gameObject.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;
        // engine bookkeeping of the message order
        internal bool m_awoken, m_started, m_enableSent;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject != null) EngineHost.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub has only the one-type constructor, whereas Unity's RequireComponent also takes
        /// two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public string componentMenu { get; }
    }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
