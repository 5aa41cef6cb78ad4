// Stand-in for UnityEngine.Debug: prints the game's log to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
