// Stand-in for UnityEngine.Time (Unity engine, not rebuilt): the frame clock that EngineLoop.Tick advances; the real
// time also passes while EngineLoop.Pause holds the application in the background.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += deltaTime;
            realtimeSinceStartup += seconds;
        }

        internal static void Pass(float seconds) => realtimeSinceStartup += seconds;

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            realtimeSinceStartup = 0f;
        }
    }
}
