// Not a Unity type: the host side of the headless UnityEngine stand-in. The example and the tests (and the other
// stand-ins) use it to register scenes and prefab templates, run the player loop frame by frame, and set the
// input, network, screen and data path that the engine would get from the device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class WebRequest
    {
        public string url;
        public Uri uri;
        public byte[] postData;
        public Dictionary<string, string> headers;
    }

    public class WebReply
    {
        public int status = 200;
        public byte[] body;
        public string error;
    }

    public static class EngineHost
    {
        public static List<Action> ResetHooks { get; } = new List<Action>();
        /// <summary>The in-process web services WWW reaches, by host name (filled by stubs/Web).</summary>
        public static Dictionary<string, Func<WebRequest, WebReply>> WebServices { get; } = new Dictionary<string, Func<WebRequest, WebReply>>();
        /// <summary>Every exception a script threw from a message, Invoke or coroutine (logged, as Unity does).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        public static string CurrentScene { get; private set; }
        /// <summary>Every URL Application.OpenURL was asked to open.</summary>
        public static List<string> OpenedURLs { get; } = new List<string>();

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly List<string> s_sceneOrder = new List<string>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_prefabMakers = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static List<Action> s_posted = new List<Action>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        internal static string s_pendingLevel;
        static int s_deferAwake, s_buildingTemplate;

        internal class Invocation { public MonoBehaviour owner; public string name; public System.Reflection.MethodInfo method; public double due; public float repeat; }

        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go, false);
            foreach (GameObject t in s_prefabs.Values) DestroyNow(t, false);
            s_objects.Clear(); s_toDestroy.Clear(); s_sceneOrder.Clear(); s_scenes.Clear();
            s_prefabMakers.Clear(); s_prefabs.Clear(); s_posted.Clear(); s_coroutines.Clear(); s_invokes.Clear();
            s_pendingLevel = null; CurrentScene = null; QuitRequested = false; s_deferAwake = s_buildingTemplate = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Unload();
            Application.s_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            foreach (Action hook in ResetHooks.ToArray()) hook();
            Exceptions.Clear();
            OpenedURLs.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }
        public static void RegisterPrefab(string path, Func<GameObject> make) { s_prefabMakers[path] = make; s_prefabs.Remove(path); }
        internal static GameObject GetPrefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject t)) return t;
            if (!s_prefabMakers.TryGetValue(path, out Func<GameObject> make)) return null;
            s_buildingTemplate++;
            try { t = make(); } finally { s_buildingTemplate--; }
            s_prefabs[path] = t;
            return t;
        }

        public static void LoadFirstScene(string name) { LoadLevelNow(name); Frame(); }

        public static void Post(Action a) { s_posted.Add(a); }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            List<Action> posted = s_posted;
            s_posted = new List<Action>();
            foreach (Action a in posted) { try { a(); } catch (Exception e) { Report(e); } }

            List<MonoBehaviour> scripts = Behaviours();
            foreach (MonoBehaviour mb in scripts)
                if (!mb.m_started && Runs(mb))
                {
                    mb.m_started = true;
                    if (Messages.Send(mb, "Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
            foreach (MonoBehaviour mb in scripts) if (mb.m_started && Runs(mb)) Messages.Send(mb, "Update");

            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (inv.due > Time.s_time + 1e-5 || !s_invokes.Contains(inv)) continue;
                if (inv.owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.due += inv.repeat; else s_invokes.Remove(inv);
                Messages.Invoke(inv.owner, inv.method, null);
            }

            foreach (Coroutine co in s_coroutines.ToArray()) if (co.Ready) co.Step();
            s_coroutines.RemoveAll(c => c.m_done);

            foreach (MonoBehaviour mb in scripts) if (mb.m_started && Runs(mb)) Messages.Send(mb, "LateUpdate");

            while (s_toDestroy.Count > 0)
            {
                Object[] list = s_toDestroy.ToArray();
                s_toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o, true);
            }
            if (s_pendingLevel != null) { string level = s_pendingLevel; s_pendingLevel = null; LoadLevelNow(level); }
            Input.EndFrame();
        }

        // input and device
        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches ?? new Touch[0]; }
        public static void SetMouse(Vector3 position, bool button0) { Input.s_mousePosition = position; Input.s_button = button0; }
        public static void PressKey(KeyCode key) { Input.s_keysPressed.Add(key); }
        public static void SetLocation(bool enabled, float latitude, float longitude) { Input.location.Set(enabled, latitude, longitude); }
        public static void SetReachability(NetworkReachability r) { Application.s_reachability = r; }
        public static void SetDataPath(string path) { Application.SetDataPath(path); }
        public static void SetScreen(int width, int height) { Screen.s_width = width; Screen.s_height = height; }

        // ---- plumbing for the other UnityEngine stand-ins ----

        internal static void Register(GameObject go)
        {
            if (s_buildingTemplate > 0) go.m_isTemplate = true;
            else s_objects.Add(go);
        }
        internal static IEnumerable<GameObject> Objects() { return s_objects.ToArray(); }
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }
        static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_awoken && mb.enabled && mb.m_gameObject.activeInHierarchy; }

        internal static void Report(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        /// <summary>Awake (once) and OnEnable for one script if its object is active and no scene is being built.</summary>
        internal static void WakeOne(MonoBehaviour mb)
        {
            if (s_deferAwake > 0 || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Messages.Send(mb, "Awake"); }
            if (mb.enabled && !mb.m_enableSent && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enableSent = true;
                Messages.Send(mb, "OnEnable");
            }
        }
        static void Wake(GameObject go)
        {
            if (s_deferAwake > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb) WakeOne(mb);
            foreach (Transform child in go.transform.m_children.ToArray()) Wake(child.m_gameObject);
        }
        static void SleepOne(MonoBehaviour mb)
        {
            // Coroutines end here for a script that is disabled as well as for one whose object
            // goes inactive or is destroyed; Unity keeps a disabled script's coroutines running
            // and stops them only on deactivation or destruction.
            foreach (Coroutine co in s_coroutines) if (co.m_owner == (object)mb) co.m_done = true;
            if (!mb.m_enableSent) return;
            mb.m_enableSent = false;
            Messages.Send(mb, "OnDisable");
        }
        static void Sleep(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb) SleepOne(mb);
            foreach (Transform child in go.transform.m_children.ToArray()) Sleep(child.m_gameObject);
        }
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Wake(go);
            else if (!now && wasActive) Sleep(go);
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_awoken || !mb.m_gameObject.activeInHierarchy) return;
            if (mb.enabled) WakeOne(mb);
            else SleepOne(mb);
        }

        internal static void ScheduleDestroy(Object o) { if (!s_toDestroy.Contains(o)) s_toDestroy.Add(o); }

        internal static void DestroyNow(Object o, bool messages)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go)
            {
                if (messages && go.activeInHierarchy) Sleep(go);
                DestroyTree(go, messages);
                go.transform.m_parent?.m_children.Remove(go.transform);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (messages) SleepOne(mb); Forget(mb); if (messages && mb.m_awoken) Messages.Send(mb, "OnDestroy"); }
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
            else o.m_destroyed = true;
        }
        static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb) { Forget(mb); if (messages && mb.m_awoken) Messages.Send(mb, "OnDestroy"); }
            foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.m_gameObject, messages);
            foreach (Component c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
            s_objects.Remove(go);
        }
        static void Forget(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_coroutines) if (co.m_owner == (object)mb) co.m_done = true;
            s_invokes.RemoveAll(i => i.owner == (object)mb);
        }

        /// <summary>Builds objects whose Awake waits until the whole set exists and its fields are set.</summary>
        internal static GameObject Deferred(Func<GameObject> build)
        {
            s_deferAwake++;
            GameObject root;
            try { root = build(); } finally { s_deferAwake--; }
            Wake(root);
            return root;
        }

        internal static int LevelIndex(string name) { return s_sceneOrder.IndexOf(name); }

        internal static void LoadLevelNow(string name)
        {
            if (!s_scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            GameObject[] kept = s_objects.Where(g => g.transform.m_parent == null && g.m_keepOnLoad).ToArray();
            foreach (GameObject go in s_objects.ToArray()) if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keepOnLoad) DestroyNow(go, true);
            CurrentScene = name;
            s_deferAwake++;
            try { build(); } catch (Exception e) { Report(e); } finally { s_deferAwake--; }
            foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) Wake(go);
            int index = LevelIndex(name);
            foreach (GameObject go in kept)
                foreach (Component c in go.GetComponentsInChildren<MonoBehaviour>(false)) Messages.Send(c, "OnLevelWasLoaded", index);
        }

        internal static void Quit()
        {
            // Unity shuts the player down after OnApplicationQuit. Here only the flag is raised
            // and the message sent to the scripts of active objects, so frames can still be run
            // and no object is destroyed or sent OnDisable.
            QuitRequested = true;
            foreach (MonoBehaviour mb in Behaviours()) Messages.Send(mb, "OnApplicationQuit");
        }
    }
}
