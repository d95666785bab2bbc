// Stand-in for Unity's EventTrigger (UnityEngine.EventSystems): the inspector's list of pointer
// events and the calls each runs. Headless there is no UI raycast, so the pointer counts as over
// the trigger: the left mouse button going down sends PointerDown, going up PointerUp.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
                Send(EventTriggerType.PointerDown);
            if (Input.GetMouseButtonUp(0))
                Send(EventTriggerType.PointerUp);
        }

        void Send(EventTriggerType id)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id)
                    entry.callback.Invoke(new BaseEventData());
        }
    }
}
