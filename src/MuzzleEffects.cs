/*
 * Spawns one unparented copy of the effect prefab at this object's position and rotation when it
 * starts.
 */
using UnityEngine;

public class MuzzleEffects : MonoBehaviour
{

    public GameObject effect;
    // Use this for initialization
    void Start()
    {
        Instantiate(effect, transform.position, transform.rotation);
    }
}
