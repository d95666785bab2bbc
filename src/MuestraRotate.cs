/*
 * Rotates the preview object about the y axis from horizontal pointer drag and lets it keep
 * turning with decaying inertia after release. MouseDown and MouseUp are meant to be called in
 * pairs; while dragging, Update maps pointer travel as a fraction of screen width to degrees, and
 * afterwards it adds the inertial term each frame.
 */
using UnityEngine;
public partial class MuestraRotate : MonoBehaviour
{
    [Range(-0.25f, 0.25f)]
    public float inercia;
    public float proporcion_drag = 300f;
    public float proporcion_inertia= 2000;
    public float max_inertia = 5f;
    [Range(0, 1)]
    public float velociadad_inercia_decremento = 1f;

    public bool drag;
    public float rotacion_actual=0;//determinar rotacion actual
    public float rotacion_plus = 0;//rotacion respecto al drag
    public float rotacion_inercia;//rotacion inercial

    public GameObject objeto;
    Vector3 rotation_init, pos_init;

    void Start()
    {
        rotation_init = objeto.transform.eulerAngles;
    }

    public void ResetMuestra()
    {
        rotacion_plus = 0;
        rotacion_actual = 0;
        rotacion_inercia = 0;
        inercia = 0;
        pos_init = Vector3.zero;
        objeto.transform.eulerAngles = rotation_init;
        drag = false;
    }

    public void MouseDown()
    {
        pos_init = Input.mousePosition;
        rotacion_actual = objeto.transform.eulerAngles.y;
        rotacion_inercia = 0;
        rotacion_plus = 0;
        drag = true;
    }
    
    public void MouseUp()
    {
        // The last frame's drag movement times deltaTime, clamped to ±max_inertia. Example:
        // rotacion_plus 30, current drag 36 and deltaTime 0.02 give (30 - 36) * 0.02 = -0.12.
        inercia = (rotacion_plus - getDrag() * proporcion_drag)*Time.deltaTime;
        inercia = Mathf.Clamp(inercia, -max_inertia, max_inertia);
        // Folds the drag offset into the base angle so the object stays where it was released.
        rotacion_actual = rotacion_actual - rotacion_plus;
        rotacion_plus = 0;
        pos_init = Vector3.zero;
        drag = false;
    }

    void Update()
    {
        if (drag)
        {
            // With the default 300, dragging across half the screen gives 0.5 * 300 = 150 degrees.
            rotacion_plus = getDrag()* proporcion_drag;
        }
        else
        {
            rotacion_inercia -= proporcion_inertia*inercia*Time.deltaTime;
            // inercia falls linearly to zero at velociadad_inercia_decremento per second, so the
            // spin slows down and stops.
            inercia = Mathf.MoveTowards(inercia, 0, velociadad_inercia_decremento *Time.deltaTime);
        }
        objeto.transform.eulerAngles = new Vector3(0,rotacion_actual - rotacion_plus- rotacion_inercia,0);
    }

    public float getDrag()
    {
        return ((Input.mousePosition.x - pos_init.x) / Screen.width);
    }
}
