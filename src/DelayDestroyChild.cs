/*
 * Detaches its object from the parent when it starts, then destroys it after timeToDestroy
 * seconds, whatever happens to the old parent.
 */
using UnityEngine;

public class DelayDestroyChild : MonoBehaviour
{


    public float timeToDestroy = 5.0f;
    void Start()
    {
        transform.SetParent(null);

        Destroy(gameObject, timeToDestroy);
    }
}
