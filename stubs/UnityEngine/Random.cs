// Stand-in for Unity's UnityEngine.Random (headless engine stand-in): seeded, so runs repeat.
namespace UnityEngine
{
    /// <summary>Random numbers from one seeded generator (the host's --seed).</summary>
    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        /// <summary>An int in [min, max); min when max is not above min.</summary>
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive); }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive); }

        public static float value { get { return (float)s_Random.NextDouble(); } }

    }
}
