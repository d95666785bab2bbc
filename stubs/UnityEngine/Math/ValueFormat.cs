// Stand-in helper for Unity's value ToString (UnityEngine): formats floats as Unity's Mono runtime does, headless.
using System.Globalization;

namespace UnityEngine
{
    internal static class ValueFormat
    {
        // Invariant culture; a value that rounds to zero prints without a minus sign ("0.0", not "-0.0").
        public static string F(float f, string format)
        {
            string s = f.ToString(format, CultureInfo.InvariantCulture);
            if (s.Length > 1 && s[0] == '-' && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d == 0.0)
            {
                s = s.Substring(1);
            }
            return s;
        }
    }
}
