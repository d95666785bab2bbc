// Survival map data: a position or rotation kept as three plain floats in the .surv files.
using System;
using UnityEngine;

namespace Survival
{
    [Serializable]
    public struct SimpleVector
    {
        public float x;
        public float y;
        public float z;

        public SimpleVector(Vector3 vector)
        {
            x = vector.x;
            y = vector.y;
            z = vector.z;
        }

        public Vector3 Value
        {
            get
            {
                return new Vector3(x, y, z);
            }
        }
    }
}
