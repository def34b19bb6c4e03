// Stand-in for UnityEngine.Time: the simulated clock that EngineHost.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_realtime;
        static float s_deltaTime;
        static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        /// <summary>
        /// Simulated here and moved only by Advance, unlike Unity, where it reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }

        internal static void Advance(float dt)
        {
            s_frameCount++;
            s_deltaTime = dt;
            s_time += s_deltaTime;
            s_realtime += dt;
        }
        internal static void Reset()
        {
            s_time = s_realtime = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
        }
    }
}
