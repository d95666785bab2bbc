// Stand-in for Unity's Random (UnityEngine): Unity's xorshift128 generator, seedable with InitState, headless.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            public uint s0;
            public uint s1;
            public uint s2;
            public uint s3;
        }

        private static State s = Seeded(unchecked((int)DateTime.UtcNow.Ticks));

        public static State state
        {
            get { return s; }
            set { s = value; }
        }

        public static void InitState(int seed) { s = Seeded(seed); }

        private static State Seeded(int seed)
        {
            State st;
            unchecked
            {
                st.s0 = (uint)seed;
                st.s1 = st.s0 * 1812433253u + 1u;
                st.s2 = st.s1 * 1812433253u + 1u;
                st.s3 = st.s2 * 1812433253u + 1u;
            }
            return st;
        }

        private static uint Next()
        {
            uint t = s.s0 ^ (s.s0 << 11);
            s.s0 = s.s1;
            s.s1 = s.s2;
            s.s2 = s.s3;
            s.s3 = s.s3 ^ (s.s3 >> 19) ^ t ^ (t >> 8);
            return s.s3;
        }

        // 0..1, both ends included.
        public static float value { get { return (Next() & 0x007FFFFFu) * (1f / 8388607f); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // max is excluded; with min > max the result lies in (max, min]; min == max gives min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(Next() % (uint)(minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v = onUnitSphere;
                return v * Mathf.Pow(value, 1f / 3f);
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float theta = Range(0f, 2f * Mathf.PI);
                float radius = Mathf.Sqrt(value);
                return new Vector2(radius * Mathf.Cos(theta), radius * Mathf.Sin(theta));
            }
        }

        /// <summary>
        /// Here rotation just forwards to rotationUniform, so both give the same uniform quaternion
        /// from three value draws; in Unity they are separate methods, and rotationUniform is
        /// documented as the slower one that guarantees a uniform distribution.
        /// </summary>
        public static Quaternion rotation { get { return rotationUniform; } }

        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
    }
}
