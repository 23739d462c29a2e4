// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt): the console is stdout; every line also reaches
// Application.logMessageReceived, as in Unity.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        public static void Assert(bool condition)
        {
            if (!condition)
                Write(LogType.Assert, "Assertion failed", null);
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write(LogType.Assert, message, null);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? string.Empty : type + ": ";
            Console.WriteLine(prefix + text);
            if (stackTrace != null)
                Console.WriteLine(stackTrace);
            Application.RaiseLog(text, stackTrace ?? string.Empty, type);
        }
    }
}
