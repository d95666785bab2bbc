// Survival map data: the ordered waves and the delays between them.
using System;
using System.Collections.Generic;

namespace Survival
{
    [Serializable]
    public class EventSetting
    {
        public int delayStart;
        public int delayBetweenEvent;
        public List<GroupInstanceSetting> groups;

        /// <summary>
        /// Swaps the group with the one before it; false when it is first or not in the list.
        /// </summary>
        public bool Up(GroupInstanceSetting group)
        {
            int index = groups.IndexOf(group);
            if (index <= 0) return false;
            Swap(index, index - 1);
            return true;
        }

        /// <summary>
        /// Swaps the group with the one after it; false when it is last or not in the list.
        /// </summary>
        public bool Down(GroupInstanceSetting group)
        {
            int index = groups.IndexOf(group);
            if (index < 0 || index >= groups.Count - 1) return false;
            Swap(index, index + 1);
            return true;
        }

        private void Swap(int a, int b)
        {
            GroupInstanceSetting group = groups[a];
            groups[a] = groups[b];
            groups[b] = group;
        }
    }
}
