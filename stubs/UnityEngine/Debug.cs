// Stand-in for Unity's UnityEngine.Debug (headless engine stand-in): logs go to standard output.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Writes log lines to standard output and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, null); }
        /// <summary>
        /// Every overload that takes a context object ignores it in this stub, while Unity uses it
        /// to link the logged message to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        private static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.WriteLine(prefix + text + (type == LogType.Exception && stack != null ? "\n" + stack : ""));
            Application.RaiseLog(text, stack ?? "", type);
        }
    }
}
