/*
 * Returns the frame time for an update mode: fixedDeltaTime for FixedUpdate, and deltaTime for any
 * other TypeUpdate value.
 */
using UnityEngine;

public static class TimeTool
{
    public static float deltaTime(TypeUpdate type)
    {
        switch (type)
        {

            case TypeUpdate.FixedUpdate:
                return Time.fixedDeltaTime;

            default:
                return Time.deltaTime;

        }
    }
    
}
