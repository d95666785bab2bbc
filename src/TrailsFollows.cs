/*
 * Unparents the trail so it can outlive its head, then copies the target's position each frame.
 * Once the target is gone, it spawns the optional effect a single time and destroys itself after
 * timeToDestroy seconds, leaving the trail time to fade.
 */
using UnityEngine;

public class TrailsFollows : MonoBehaviour
{
    public Transform target; //reference to the head tip
    public GameObject destroyEffect;
    bool isDestroyed;

    public float timeToDestroy = 2f;

    void Start()
    {
        transform.SetParent(null);
    }

    /// <summary>
    /// Following in LateUpdate picks up wherever the target moved earlier in the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (target != null) //if target exist
        { 
            transform.position = target.position; //attach the trails of the head
        }
        else
        {
            // The flag makes sure the effect spawns and the destroy is scheduled only once, not on
            // every frame after the target is gone.
            if (!isDestroyed)
            {
                if (destroyEffect)
                {
                    Instantiate(destroyEffect, transform.position, transform.rotation);
                }
                isDestroyed = true;
                Destroy(gameObject, timeToDestroy);
            }
        }
    }
}
