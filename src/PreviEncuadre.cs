/*
 * Marker whose position and scale give the frame that AdjustBody2 fits. The editor draws it as a
 * wire box.
 */
using UnityEngine;

public class PreviEncuadre : MonoBehaviour
{
	void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position,transform.lossyScale);
    }
}
