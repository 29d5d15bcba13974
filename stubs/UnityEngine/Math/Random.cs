// Stand-in for Unity's Random, written from the game's callers: a fixed seed so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random(12345);

        // The int version never returns max (returns min when max <= min).
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_rng.Next(min, max);
        }

        // The float version can return either end.
        public static float Range(float min, float max)
        {
            float t = s_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * t;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float sq = v.sqrMagnitude;
                    if (sq > 1e-4f) return v / (float)Math.Sqrt(sq);
                }
            }
        }
    }
}
