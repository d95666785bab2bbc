/*
 * Adds UnityEvents to a touch agent. event_down fires when a touch begins on it. On release,
 * event_up_select fires only if the finger ended over the object, and event_up fires after it.
 * Activate_events mutes all three while the base flags keep updating.
 */
using UnityEngine.Events;

public class AgentTouchEvent : AgentTouch
{
    public UnityEvent event_down;

    public UnityEvent event_up_select;

    public UnityEvent event_up;

    public bool active_events = true;

    public void Activate_events(bool enable)
    {
        active_events = enable;
    }

    //Touch

    public override void Began()
    {

        base.Began();


        // The base call runs first, so the flags still change while events are muted.
        if (!active_events) return;

        if (event_down.GetPersistentEventCount() != 0)
            event_down.Invoke();

    }

    public override void Ended(bool selected)
    {
        base.Ended(selected);


        if (!active_events) return;

        if (selected && event_up_select.GetPersistentEventCount() != 0)
        {
            event_up_select.Invoke();
        }

        if (event_up.GetPersistentEventCount() != 0)
            event_up.Invoke();
    }
}
