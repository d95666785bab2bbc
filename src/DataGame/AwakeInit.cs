/*
 * On Awake, calls Init on each assigned IInit component, unless the static isInit flag is already
 * set.
 */
using UnityEngine;

namespace DataGame
{
    public class AwakeInit : MonoBehaviour
    {
        public static bool isInit;
        public IInit[] comps;

        void Awake()
        {
            if (!isInit)
            {
                foreach (var item in comps)
                {
                    item.Init();
                }
            }
        }
    }
}
