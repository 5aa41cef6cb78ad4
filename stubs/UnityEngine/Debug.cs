// Stand-in for UnityEngine.Debug: prints the game's log to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed at false; Unity returns true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, type == LogType.Exception ? message.ToString() : "", type);
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
