/*
 * Fits any model inside a reference box. SetBody puts the model under `body` with an identity
 * local transform. Adjust then hides `mesh_encapsule` and scales `body` so that the model's
 * largest extent, capped at maximo_dimension, equals the reference mesh's height. It then moves
 * `body` so the mean of the renderer centres lands where `body` sits at zero local position, and
 * copies this object's layer to every child. Scaling runs before positioning because the centroid
 * is read from world bounds that already include the new scale.
 */
using UnityEngine;

public class AdjustBody1 : MonoBehaviour
{
    public MeshRenderer mesh_encapsule;
        
    public bool updateOnEditor;
    public GameObject body;
    public float debug=1;
    public float maximo_dimension = 3;
    /// <summary>
    /// Resets `body` first so that the model's identity local transform leaves it unscaled and
    /// unrotated relative to this object.
    /// </summary>
    public void SetBody(GameObject body_render)
    {
        body.transform.localPosition = Vector3.zero;
        body.transform.localEulerAngles = Vector3.zero;
        body.transform.localScale = Vector3.one;
        body_render.transform.parent = body.transform;
        body_render.transform.localPosition = Vector3.zero;
        body_render.transform.localEulerAngles = Vector3.zero;
        body_render.transform.localScale = Vector3.one;
    }
    public void Adjust()
    {
        // Inactive objects are skipped by GetComponentsInChildren by default, so if the reference
        // mesh sits under this object, hiding it keeps it out of the measurements.
        mesh_encapsule.gameObject.SetActive(false);
        AdjustScale();
        AdjustPosition();
        ApplyLayer();
    }
    void AdjustPosition()
    {
        mesh_encapsule.gameObject.SetActive(false);
        // With the centroid at c and `body` at p, the new position p - (c - p) moves every
        // renderer by -(c - p), so the centroid ends at p. For example, p = (0,0,0) and c =
        // (1,2,0) move `body` to (-1,-2,0).
        body.transform.localPosition = Vector3.zero;
        Vector3 centroid = GetCentroideRenders();
        body.transform.position = new Vector3(body.transform.position.x - (centroid.x - body.transform.position.x),
            body.transform.position.y - (centroid.y - body.transform.position.y),
            body.transform.position.z - (centroid.z - body.transform.position.z));
    }
    /// <summary>
    /// Returns the unweighted mean of the renderers' world bounds centres, so a small part counts
    /// as much as a large one. Centres at (0,0,0) and (2,0,0) give (1,0,0). With no renderers it
    /// returns (1,1,1), not zero.
    /// </summary>
    Vector3 GetCentroideRenders()
    {
        MeshRenderer[] rs = body.GetComponentsInChildren<MeshRenderer>();
        if (rs.Length == 0)
        {
            return Vector3.one;
        }
        Vector3 v = Vector3.zero;
        for (int i = 0; i < rs.Length; i++)
        {
            v.x += rs[i].bounds.center.x;
            v.y += rs[i].bounds.center.y;
            v.z += rs[i].bounds.center.z;
        }
        return v / rs.Length;
    }
    void AdjustScale()
    {
        // Renderers are gathered from this whole object, not just from `body`.
        MeshRenderer[] rs = GetComponentsInChildren<MeshRenderer>();
        body.transform.localPosition = Vector3.zero;
        // The scale goes back to one before measuring, so the size read is the model's own size
        // and not the result of an earlier fit.
        body.transform.localScale = new Vector3(1, 1, 1);
        float dim_menor = getDimencionRenders(rs);
        // A reference height of 2 and a largest model extent of 4 give s = 0.5.
        float s = mesh_encapsule.bounds.size.y / dim_menor;
        body.transform.localScale = new Vector3(s, s, s);

    }   
    /// <summary>
    /// Builds one world axis-aligned box around all the renderers and returns its largest side. The
    /// ±9999 starting values are replaced by the first renderer's edges. Each side is capped at
    /// maximo_dimension, so with the default cap of 3, sides of 5, 1 and 2 return 3.
    /// </summary>
    public float getDimencionRenders(MeshRenderer[] rs)
    {
        if (rs.Length == 0)
        {
            return 1;
        }
        float xmin = 9999, xmax = -9999, ymin = 9999, ymax = -9999, zmin = 9999, zmax = -9999;
        for (int i = 0; i < rs.Length; i++)
        {
            Bounds bounds = rs[i].bounds;
            float xm = bounds.center.x - bounds.extents.x;
            float xM = bounds.center.x + bounds.extents.x;
            if (xmin > xm)
            {
                xmin = xm;
            }
            if (xmax < xM)
            {
                xmax = xM;
            }
            float ym = bounds.center.y - bounds.extents.y;
            float yM = bounds.center.y + bounds.extents.y;
            if (ymin > ym)
            {
                ymin = ym;
            }
            if (ymax < yM)
            {
                ymax = yM;
            }
            float zm = bounds.center.z - bounds.extents.z;
            float zM = bounds.center.z + bounds.extents.z;
            if (zmin > zm)
            {
                zmin = zm;
            }
            if (zmax < zM)
            {
                zmax = zM;
            }
        }

        float dim_x = Mathf.Abs(xmax - xmin);
        float dim_y = Mathf.Abs(ymax - ymin);
        float dim_z = Mathf.Abs(zmax - zmin);
        dim_x = dim_x > maximo_dimension ? maximo_dimension : dim_x;
        dim_y = dim_y > maximo_dimension ? maximo_dimension : dim_y;
        dim_z = dim_z > maximo_dimension ? maximo_dimension : dim_z;
        // Ties between the largest extents fall through and return the shared extent. A cube with
        // equal sides, for example, returns its side.
        if (dim_x > dim_y && dim_x > dim_z)
        {
            return dim_x;
        }
        if (dim_y > dim_x && dim_y > dim_z)
        {
            return dim_y;
        }
        if (dim_z > dim_y && dim_z > dim_x)
        {
            return dim_z;
        }
        float dim_max = Mathf.Max(dim_x, Mathf.Max(dim_y, dim_z));
        // The largest dimension can be zero only when every side is zero. In that case the method
        // returns 1, so the division in AdjustScale never divides by zero.
        return dim_max > 0 ? dim_max : 1;
    }
    void ApplyLayer()
    {
        // The result includes this object's own transform, which is why the loop skips it.
        Transform[] find = GetComponentsInChildren<Transform>();
        for (int i = 0; i < find.Length; i++)
        {
            if (find[i] != transform)
            {
                find[i].gameObject.layer = gameObject.layer;
            }
        }
    }
    /// <summary>
    /// Returns the mean of the three size components. A size of (1,2,3) gives 2.
    /// </summary>
    float Ancho(Vector3 size)
    {
        float r = 0;
        r += size.x;
        r += size.y;
        r += size.z;
        return r / 3f;
    }
    void OnDrawGizmos()
    {
        // When updateOnEditor is set, Adjust runs on every gizmo repaint, but only outside play
        // mode and only while the object is active.
        if (updateOnEditor)
        {
            if (gameObject.activeSelf)
            {
                if (!Application.isPlaying)
                {
                    Adjust();
                }
            }
        }
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(mesh_encapsule.bounds.center, mesh_encapsule.bounds.size);
        Gizmos.DrawWireSphere(GetCentroideRenders(),0.2f);
    }
}
