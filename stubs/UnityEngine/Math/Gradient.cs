// Stand-in for Unity's Gradient (UnityEngine): color and alpha keys blended by time, headless.
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// The keys are plain fields here, so writing into an element changes this gradient
        /// directly, and assigning an array keeps it unsorted. In Unity, colorKeys and alphaKeys
        /// are properties whose getters return copies, so only assigning a whole array takes
        /// effect.
        /// </summary>
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;
        public GradientMode mode;

        // A new Gradient is opaque white, as in Unity.
        public Gradient()
        {
            colorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            alphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(this.colorKeys, (a, b) => a.time.CompareTo(b.time));
            Array.Sort(this.alphaKeys, (a, b) => a.time.CompareTo(b.time));
        }

        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                int i = Segment(colorKeys.Length, k => colorKeys[k].time, time, out float t);
                c = i < 0 ? colorKeys[~i].color : Color.LerpUnclamped(colorKeys[i].color, colorKeys[i + 1].color, t);
            }
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                int i = Segment(alphaKeys.Length, k => alphaKeys[k].time, time, out float t);
                c.a = i < 0 ? alphaKeys[~i].alpha : Mathf.LerpUnclamped(alphaKeys[i].alpha, alphaKeys[i + 1].alpha, t);
            }
            else
            {
                c.a = 1f;
            }
            return c;
        }

        // Finds the keys around time: returns i with t in [0,1] between keys i and i+1, or ~k when key k alone applies.
        private int Segment(int count, Func<int, float> timeOf, float time, out float t)
        {
            t = 0f;
            if (time <= timeOf(0)) return ~0;
            for (int i = 1; i < count; i++)
            {
                if (time <= timeOf(i))
                {
                    if (mode == GradientMode.Fixed) return ~i;
                    float span = timeOf(i) - timeOf(i - 1);
                    if (span <= 0f) return ~i;
                    t = (time - timeOf(i - 1)) / span;
                    return i - 1;
                }
            }
            return ~(count - 1);
        }
    }
}
