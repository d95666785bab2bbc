// Survival map data: one wave, the spawns it holds and the delay before it starts.
using System;
using System.Collections.Generic;

namespace Survival
{
    [Serializable]
    public class GroupInstanceSetting
    {
        public string name;
        public int delayStart;
        public List<InstanceSetting> instances = new List<InstanceSetting>();
    }
}
