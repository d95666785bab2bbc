// Stand-in for Unity's AnimationCurve (UnityEngine): keys sorted by time, evaluated linearly between keys and clamped outside, headless.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public int length { get { return keys == null ? 0 : keys.Length; } }

        public Keyframe this[int index] { get { return keys[index]; } }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            int last = keys.Length - 1;
            if (time >= keys[last].time) return keys[last].value;
            for (int i = 1; i <= last; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    if (span <= 0f) return b.value;
                    // Tangents are never used, so curves with smooth or stepped keys give straight
                    // lines here, unlike Unity.
                    return a.value + (b.value - a.value) * ((time - a.time) / span);
                }
            }
            return keys[last].value;
        }

        // Returns the new key's index, or -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            if (keys == null) keys = new Keyframe[0];
            int index = 0;
            while (index < keys.Length && keys[index].time < key.time) index++;
            if (index < keys.Length && keys[index].time == key.time) return -1;
            Keyframe[] next = new Keyframe[keys.Length + 1];
            Array.Copy(keys, 0, next, 0, index);
            next[index] = key;
            Array.Copy(keys, index, next, index + 1, keys.Length - index);
            keys = next;
            return index;
        }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int MoveKey(int index, Keyframe key)
        {
            RemoveKey(index);
            return AddKey(key);
        }

        public void RemoveKey(int index)
        {
            Keyframe[] next = new Keyframe[keys.Length - 1];
            Array.Copy(keys, 0, next, 0, index);
            Array.Copy(keys, index + 1, next, index, keys.Length - index - 1);
            keys = next;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            // Unity gives these keys zero tangents for a smooth S-shape, but this Evaluate draws a
            // straight line between them, so the result matches Linear.
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }
    }
}
