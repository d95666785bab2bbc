/*
 * Sizes and drives a capsule selection trigger for an observer's hero. When the hero becomes
 * active, it uses the hero's custom size or derives one from the hero's collider. Ended asks
 * TargetLocalPlayerController to select the observer, and Select and Unselect report state through
 * onSelect.
 */
using UnityEngine;
using System;

public class Target_Observer : MonoBehaviour
{
    public NetObserver observer;
    public Action<bool, bool> onSelect;
    public bool selected;
    public CapsuleCollider coll;
    float minRadius = 0.56f, maxRadius = 1.2f;
    float minHeight = 2, maxHeight = 5.3f;

    public void Start ()
    {
        observer.eventHeroActive += HeroActive;
    }

    /// <summary>
    /// Derived sizes are clamped. A radius of 1 gives 0.8 and height 3, both within the limits. A
    /// radius of 0.5 gives 0.4, raised to 0.56, and height 1.5, raised to 2.
    /// </summary>
    void HeroActive (bool obj)
    {
        if (observer.Hero () && observer.Hero ().customTriggerSelected)
        {
            SetDimensions (observer.Hero().sizeRadius, observer.Hero().sizeHeight);
        } else 
        {
            float radius = observer.Hero ().GetRadiusCollider ();
            SetDimensions (Mathf.Clamp (radius * 0.8f, minRadius, maxRadius), Mathf.Clamp (radius * 3.0f, minHeight, maxHeight));
        }
    }

    public void SetDimensions (float radius, float height)
    {
        coll.radius = radius;
        coll.height = height;
        // Raising the center by half the height puts the capsule's base at the object's pivot.
        coll.center = new Vector3 (0, coll.height/2.0f, 0);
    }

    public void Ended ()
    {
        // Nothing is selected without a player or once the hero is dead.
        if (!observer.player || observer.Hero().IsDead())
        {
            return;
        }
        TargetLocalPlayerController.Select (observer);
    }



    public void Select (bool ally)
    {
        selected = true;
        if (onSelect != null)
        {
            onSelect (selected, ally);
        }
    }

    public void Unselect ()
    {
        selected = false;
        if (onSelect != null)
        {
            onSelect (selected, false);
        }
    }
}
