/*
 * Holds waypoint transforms and, given at least two, draws them in the editor as blue lines
 * joining consecutive waypoints; GetClosePoint returns this object's own position whatever point
 * is passed.
 */
using UnityEngine;

public class IAPath : MonoBehaviour {

    public Transform[] waypointList;
	
    public Vector3 GetClosePoint( Vector3 iaPosition)
    {
        return gameObject.transform.position;
    }

    void OnDrawGizmosSelected()
    {
        DrawPath();
    }

    void OnDrawGizmos()
    {
        DrawPath();
    }

    void DrawPath()
    {
        if (waypointList.Length > 1)
        {
            Gizmos.color = Color.blue;
            Vector3 prevPos = waypointList[0].position;
            for (int i = 0; i < waypointList.Length; i++)
            {
                Vector3 nextPos = waypointList[i % waypointList.Length].position;
                Gizmos.DrawLine(prevPos, nextPos);
                prevPos = nextPos;
            }
        }
    }
}
