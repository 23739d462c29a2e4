// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): a seedable pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random(0);

        public static void InitState(int seed) => _random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
    }
}
