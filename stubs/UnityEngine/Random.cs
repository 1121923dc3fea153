// Stand-in for UnityEngine.Random (Unity engine): seedable with InitState; int Range excludes max, float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
