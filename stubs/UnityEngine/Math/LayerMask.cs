// Stand-in for Unity's LayerMask (UnityEngine): a bit mask of layers with Unity's built-in layer names, headless.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;

        // Unity's built-in layers; the scripts name no others.
        private static readonly string[] names = BuildNames();

        /// <summary>
        /// Fixed table: unlike Unity, project-defined layer names never resolve, so NameToLayer
        /// gives -1.
        /// </summary>
        private static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            return n;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            return names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (names[i] != null && names[i] == layerName) return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
