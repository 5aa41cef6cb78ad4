// Stand-in for UnityEngine.Time: a simulated clock advanced by a fixed step each frame.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame takes exactly this step; Unity measures real frame time instead.
        /// </summary>
        internal const float Step = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        static float unscaledTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = Step;
            deltaTime = Step * timeScale;
            time += deltaTime;
            unscaledTime += Step;
            frameCount++;
        }
    }
}
