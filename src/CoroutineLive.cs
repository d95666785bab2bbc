/*
 * Runs a coroutine, or an action after a delay, on its own component added to one lazily created
 * shared GameObject; the component destroys itself when the coroutine finishes or Stop is called.
 */
using System;
using UnityEngine;
using System.Collections;

public class CoroutineLive : MonoBehaviour
{
    static GameObject instance;
    IEnumerator action;

    public static CoroutineLive Start(System.Action action, float delay)
    {
        return Start(CoroutineTime(action, delay));
    }
    private static IEnumerator CoroutineTime(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }
    public static CoroutineLive Start(IEnumerator action)
    {
        if (!instance)
        {
            instance = new GameObject("CoroutineLive");
            instance.transform.SetAsFirstSibling();
        }
        CoroutineLive comp = instance.AddComponent<CoroutineLive>();
        comp.action = action;
        comp.ApplyAction();
        return comp;
    }

    public bool IsRunning()
    {
        // Unity's bool conversion is false once the component is destroyed, so this is true until
        // the run ends or Stop.
        return this;
    }

    public void Stop()
    {
        StopAllCoroutines();
        Destroy(this);
    }

    public void ApplyAction()
    {
        StartCoroutine(Rum());
    }

    IEnumerator Rum()
    {
        yield return action;
        Destroy(this);
    }
}
