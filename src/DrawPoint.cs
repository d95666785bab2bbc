/*
 * Draws a gizmo sphere in the chosen color and radius at the object's position.
 */
using UnityEngine;

public class DrawPoint : MonoBehaviour
{
    public Color color = Color.cyan;
    public float scale = 0.1f;

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, scale);
    }
}
