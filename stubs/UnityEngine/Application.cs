// Stand-in for UnityEngine.Application: a desktop player with data under GAME_DATA_DIR (else a temp folder).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;
        internal static void Report(string condition, string stackTrace, LogType type) => logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);

        /// <summary>
        /// These are fixed here; Unity reports the real platform and the project's settings.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static string version => "1.0.0";
        public static string identifier => "com.example.game";
        public static string productName => "Game";
        public static string unityVersion => "2019.4.0f1";
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        static string dataPath;
        public static string persistentDataPath
        {
            get
            {
                if (dataPath != null) return dataPath;
                dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        /// <summary>
        /// Only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => UnityPlayer.Player.quitRequested = true;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
}
