// Stand-in for UnityEngine.SleepTimeout (Unity engine, not rebuilt): values for Screen.sleepTimeout.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
