// Stand-in for UnityEngine.Random: a seedable generator with Unity's ranges
// (int max excluded, float max included).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        static Random() { EngineLoop.Reset += () => rng = new System.Random(); }

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            return minInclusive < maxExclusive
                ? minInclusive + (int)(rng.NextInt64((long)maxExclusive - minInclusive))
                : minInclusive - (int)(rng.NextInt64((long)minInclusive - maxExclusive));
        }
    }
}
