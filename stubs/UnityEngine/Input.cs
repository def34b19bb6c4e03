// Stand-in for UnityEngine.Input (touches, mouse, keys, location service) and its value types; the host sets the
// state through EngineHost (SetTouches, SetMouse, PressKey, SetLocation).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        internal static Vector3 s_mousePosition;
        internal static bool s_button, s_buttonLastFrame, s_buttonDown, s_buttonUp;
        internal static readonly HashSet<KeyCode> s_keysPressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        /// <summary>
        /// Only button 0 is tracked in this stub, so buttons 1 and 2 always give false here, while
        /// Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_buttonUp; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static LocationService location { get; } = new LocationService();

        internal static void BeginFrame()
        {
            s_buttonDown = s_button && !s_buttonLastFrame;
            s_buttonUp = !s_button && s_buttonLastFrame;
            s_buttonLastFrame = s_button;
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_keysPressed);
            s_keysPressed.Clear();
        }
        internal static void EndFrame() { s_keysDown.Clear(); s_buttonDown = s_buttonUp = false; }
        internal static void Reset()
        {
            s_touches = new Touch[0];
            s_mousePosition = Vector3.zero;
            s_button = s_buttonLastFrame = s_buttonDown = s_buttonUp = false;
            s_keysPressed.Clear();
            s_keysDown.Clear();
            location.Set(false, 0f, 0f);
            location.Stop();
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    /// <summary>The device's location service: Start gives Running while the user allows it, else Failed.</summary>
    public sealed class LocationService
    {
        bool m_enabledByUser, m_started;
        LocationInfo m_data;

        public bool isEnabledByUser { get { return m_enabledByUser; } }
        public LocationServiceStatus status
        {
            // Start goes straight to Running or Failed in this stub, so Initializing never
            // appears, whereas Unity passes through Initializing first.
            get { return !m_started ? LocationServiceStatus.Stopped : m_enabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        }
        public LocationInfo lastData { get { return m_data; } }
        public void Start() { m_started = true; }
        public void Stop() { m_started = false; }

        internal void Set(bool enabled, float latitude, float longitude)
        {
            m_enabledByUser = enabled;
            if (enabled) m_data = new LocationInfo { latitude = latitude, longitude = longitude };
        }
    }
}
