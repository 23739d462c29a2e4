// Stand-in for UnityEngine.Screen (Unity engine, not rebuilt): a 1920x1080 screen unless the host sets another
// resolution; sleepTimeout is only remembered.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static float dpi => 96f;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
