/*
 * Casts rays from the main camera through touch positions. TryRaycast gathers every AgentTouch
 * found on a hit object, in whatever order RaycastAll returns, and the controller chooses among
 * them. IsSelectByRaycast tells whether a given object is still under the touch; the controller
 * uses it when a touch ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaycastAgent : MonoBehaviour
{

    public float distancia = 100f;
    public LayerMask layerMask;


    private Camera mainCamera;

    /// <summary>
    /// Looked up lazily, and again whenever the cached camera is missing or destroyed. With no
    /// camera, TryRaycast returns an empty list and IsSelectByRaycast returns false.
    /// </summary>
    private Camera Camera
    {
        get
        {
            if (!mainCamera)
            {
                mainCamera = Camera.main;
            }

            return mainCamera;
        }

    }

    public List<AgentTouch> TryRaycast(Touch touch)
    {
        List<AgentTouch> agents = new List<AgentTouch>();

        if (Camera)
        {
            Ray r = Camera.ScreenPointToRay((Vector2)touch.position);

            // Every hit within distancia on the masked layers counts, not just the nearest one.
            RaycastHit[] hits = Physics.RaycastAll(r, distancia, (int)layerMask);



            foreach (RaycastHit hit in hits)
            {
                AgentTouch aux = hit.transform.gameObject.GetComponent<AgentTouch>();
                if (aux)
                {
                    agents.Add(aux);
                }
            }
        }

        return agents;

    }

    public bool IsSelectByRaycast(Touch touch, GameObject agent)
    {

        if (Camera)
        {
            Ray r = Camera.ScreenPointToRay((Vector2)touch.position);

            RaycastHit[] hits = Physics.RaycastAll(r, distancia, (int)layerMask);

            // Draws the ray in the Scene view for one second to help debugging.
            Debug.DrawRay(r.origin, r.direction * distancia, Color.green, 1);

            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.gameObject == agent)
                {

                    return true;

                }
            }

        }

        return false;
    }
}
