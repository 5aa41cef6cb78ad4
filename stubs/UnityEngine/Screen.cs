// Stand-in for UnityEngine.Screen and Display: a fixed 1920x1080 full-screen desktop display.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 96f;
        /// <summary>
        /// Setting this only stores the flag, unlike Unity, which also switches the window mode.
        /// </summary>
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }
}
