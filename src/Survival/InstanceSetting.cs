// Survival map data: one placed spawn of a character, with its delay and pose.
using System;

namespace Survival
{
    [Serializable]
    public class InstanceSetting
    {
        public int idCharacter;
        public float delaySpawn;
        public SimpleVector position;
        public SimpleVector rotation;
    }
}
