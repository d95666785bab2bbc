/*
 * Counts timeOut down by frame time in each Update and destroys its GameObject once it reaches
 * zero. If detachChildren is set, the children are detached first and so survive.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
    public bool detachChildren;
    public float timeOut = 1.0f;

    public TimedObjectDestructor() { }

    void Update()
    {

        timeOut -= Time.deltaTime;
        if (timeOut <= 0.0f)
        {
            DestroyNow();
        }
    }

    void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }
        Destroy(gameObject);
    }
}
