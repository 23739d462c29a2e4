// Stand-in for UnityEngine.Application (Unity engine, not rebuilt). The player runs on this machine, so the platform
// is the desktop player the host says (LinuxPlayer unless the host sets another); OpenURL only logs the address.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
            logMessageReceived = null;
        }
    }
}
