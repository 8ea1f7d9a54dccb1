// Stand-in for UnityEngine.Random (Unity engine): plain .NET replacement so the game's scripts run off-engine.
// A seedable xorshift128 generator: the same seed gives the same numbers; it starts from seed 0 so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static int lastSeed;

        static Random() { InitState(0); }

        public static void InitState(int seed)
        {
            lastSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        /// The old seed property: setting re-seeds; reading gives the seed last set.
        public static int seed { get { return lastSeed; } set { InitState(value); } }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// 0 to 1, both ends included.
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        /// min to max, both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// min to max - 1 (max excluded); min when they are equal.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(Next() % (ulong)((long)max - min)));
            return (int)(min - (long)(Next() % (ulong)((long)min - max)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
