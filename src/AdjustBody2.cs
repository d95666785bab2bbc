/*
 * Fits a model to a cube of side `escala` centred on this object, using a PreviEncuadre marker
 * inside the model. The marker's local scale and position set the scale and offset of `body`.
 * ExecuteInEditMode lets Update run in the editor: `ajustar` fits once and clears itself, while
 * `updateAjustar` fits every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustBody2 : MonoBehaviour
{
    public GameObject body;

    public bool ajustar;
    public bool updateAjustar;
    public float escala = 1;
        
    void Update()
    {
        if (body)
        {
            if (ajustar)
            {
                ajustar = false;
                Ajustar();
            }
            else if (updateAjustar)
            {
                Ajustar();
            }
        }
    }
    /// <summary>
    /// Resets `body`, then parents the item under it with an identity local transform before
    /// fitting, so that the marker's local values are the only thing the fit depends on.
    /// </summary>
    public void AjustarTarget(GameObject item)
    {
        body.transform.localPosition = Vector3.zero;
        body.transform.localEulerAngles = Vector3.zero;
        body.transform.localScale = Vector3.one;

        item.transform.parent = body.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;


        Ajustar();
        ApplyLayer();
    }
    void ApplyLayer()
    {
        Transform[] find = GetComponentsInChildren<Transform>();
        for (int i = 0; i < find.Length; i++)
        {
            if (find[i] != transform)
            {
                find[i].gameObject.layer = gameObject.layer;
            }
        }
    }
    public void Ajustar()
    {
        if (body)
        {
            // Needs a PreviEncuadre under `body`. Each axis is scaled by escala over the marker's
            // scale, and the body is then shifted by the scaled, negated marker position. With
            // escala 1 and a marker of scale (2,2,2) at (1,0,0), the scale becomes 0.5 and the
            // position (-0.5,0,0).
            PreviEncuadre encuadre = body.GetComponentInChildren<PreviEncuadre>();
            Vector3 escalaReplace = body.transform.localScale;
            escalaReplace.x = escala / encuadre.transform.localScale.x;
            escalaReplace.y = escala / encuadre.transform.localScale.y;
            escalaReplace.z = escala / encuadre.transform.localScale.z;
            body.transform.localScale = escalaReplace;

            Vector3 pos = body.transform.localPosition;
            pos.x = -encuadre.transform.localPosition.x * escalaReplace.x;
            pos.y = -encuadre.transform.localPosition.y * escalaReplace.y;
            pos.z = -encuadre.transform.localPosition.z * escalaReplace.z;
            body.transform.localPosition = pos;
        }
    }
    /// <summary>
    /// Destroys every descendant except this object and `body`. Destroy takes effect only at the
    /// end of the frame, so callers wait a frame before fitting a new model.
    /// </summary>
    public void Clear()
    {
        Transform[] find = GetComponentsInChildren<Transform>();
        for (int i = 0; i < find.Length; i++)
        {
            if (find[i] != transform && find[i] != body.transform)
            {
                Destroy(find[i].gameObject);
            }
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 1, 1, 0.2f);
        Gizmos.DrawWireCube(transform.position, new Vector3(escala, escala, escala));
    }
}
