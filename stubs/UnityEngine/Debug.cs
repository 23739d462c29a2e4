// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt): the console is stdout; every line also reaches
// Application.logMessageReceived, as in Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints each message to standard output, prefixed by its log type except for plain logs, then
    /// raises Application's log event; a null message prints as Null.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write(LogType.Assert, message, null);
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
