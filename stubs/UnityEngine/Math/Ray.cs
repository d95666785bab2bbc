// Stand-in for Unity's Ray (UnityEngine): origin and unit direction, headless.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Ray
    {
        public Vector3 origin;
        /// <summary>
        /// A plain field here, so assigning it skips normalizing; Unity's direction setter
        /// normalizes.
        /// </summary>
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", origin, direction); }
    }
}
