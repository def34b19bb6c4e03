// Stand-in for UnityEngine.Application, Screen, SystemInfo, Caching and Debug: device facts come from EngineHost;
// LoadLevel happens at the end of the frame, as in Unity; Debug prints to the console.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static NetworkReachability s_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        static string s_dataPath;

        public static NetworkReachability internetReachability { get { return s_reachability; } }
        /// <summary>Chosen by the host; a fresh folder under the temp folder when it chose none.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_dataPath == null) SetDataPath(Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId));
                return s_dataPath;
            }
        }
        internal static void SetDataPath(string path)
        {
            s_dataPath = Path.GetFullPath(path).TrimEnd('/', '\\');
            Directory.CreateDirectory(s_dataPath);
            PlayerPrefs.Unload();
        }
        public static void LoadLevel(string name) { EngineHost.s_pendingLevel = name; }
        /// <summary>
        /// Unlike Unity, nothing is opened; the URL is only recorded and logged.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { EngineHost.Quit(); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        internal static int s_width = 720, s_height = 1280;
        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height }; } }
    }

    public static class SystemInfo
    {
        /// <summary>Stable per device, i.e. per persistent data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath))).ToLowerInvariant(); }
        }
        /// <summary>
        /// This is a fixed text here; Unity reports the device's model.
        /// </summary>
        public static string deviceModel { get { return "Headless stand-in"; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Unity logs the message unchanged and uses the context only to point at the object, but
        /// this appends the context's text to the message.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message + " (" + context + ")"); }
    }
}
