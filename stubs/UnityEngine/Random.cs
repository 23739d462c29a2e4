// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): a seedable pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random(0);

        public static void InitState(int seed) => _random = new System.Random(seed);

        public static float value => (float)_random.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, Mathf.PI * 2f);
                float radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
