// Stand-in for UnityEngine.Time (Unity engine, not rebuilt): the frame clock that EngineLoop.Tick advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
