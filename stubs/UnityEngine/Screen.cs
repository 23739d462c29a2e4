// Stand-in for UnityEngine.Screen (Unity engine, not rebuilt): a 1920x1080 screen; sleepTimeout is kept.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;

        public static int sleepTimeout { get; set; }
    }
}
