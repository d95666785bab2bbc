/*
 * Shows a stun effect parented to the head point while stunned; any earlier effect is destroyed
 * first, so at most one exists.
 */
using UnityEngine;

public class StatusEffects : MonoBehaviour
{
    [Header("HeadPoint")]
    public Transform headPoint;
    [Header("BuffEffects")]
    public GameObject stunedEffect;
    private GameObject activeEffect;

    public void StunnedState(bool stuned)
    {
        if(activeEffect != null)
            Destroy(activeEffect);
        if (stuned)
        {
            activeEffect = Instantiate(stunedEffect, headPoint.position, headPoint.rotation, headPoint);
        }
    }
}
