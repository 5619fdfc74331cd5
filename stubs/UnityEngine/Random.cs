// Stand-in for Unity's UnityEngine.Random: Range(int, int) excludes max, Range(float, float) includes it.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max)
        {
            lock (rng) return max > min ? rng.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            lock (rng) return min + (float)rng.NextDouble() * (max - min);
        }
    }
}
