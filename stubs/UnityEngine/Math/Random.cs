// Stand-in for UnityEngine.Random (real pseudo-random numbers, Unity's range rules; RANDOM_SEED fixes the sequence, as Random.InitState would).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = int.TryParse(System.Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (max > min) return min + (int)(rng.NextInt64((long)max - min));
            if (max < min) return min - (int)(rng.NextInt64((long)min - max));
            return min;
        }
    }
}
