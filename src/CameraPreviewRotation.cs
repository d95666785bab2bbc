/*
 * Rotates the preview. While the model has not been rotated, it spins around its y axis at
 * rotationSpeedIdle degrees per second. Between MouseDown and MouseUp, this transform follows the
 * mouse drag. SetBody clears the old model, waits one frame, then fits the new one. It uses
 * AdjustBody2 when the model has a PreviEncuadre and AdjustBody1 otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CameraPreviewRotation : MonoBehaviour
{
    public Camera cam;
    public bool isRotation;
    public AdjustBody1 ADJ_body;
    public AdjustBody2 ADJ_body2;
    bool hasNotBeenRotated=true;
    Vector3 posInit, lastEuler, defaultEuler;


    public float rotationSpeed = 1;
    public float rotationSpeedIdle = 10;
    [Range(0,1)]
    public float scalePorcent = 1;
    public bool rotateVertical = true;
    public bool rotateHorizontal = true;

    void Start()
    {
        InitEmpty();
        // The starting local rotation is saved so that ResetRotation can restore it after each
        // model change.
        lastEuler = ADJ_body2.transform.localEulerAngles;
        defaultEuler = lastEuler;
        ResetRotation();
    }
    public void InitEmpty()
    {
        Renderer[] render = ADJ_body2.body.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < render.Length; i++)
        {
            Destroy(render[i].gameObject);
        }
    }
    public void ResetRotation()
    {
        ADJ_body2.transform.localEulerAngles = defaultEuler;
    }
    public IEnumerator SetBody(GameObject new_item)
    {
        ADJ_body2.Clear();
        // Waits one frame so that the objects destroyed by Clear are gone before the new model is
        // measured.
        yield return null;
        if (new_item.GetComponentInChildren<PreviEncuadre>())
        {
            ADJ_body2.AjustarTarget(new_item);
        }
        else
        {
            ADJ_body.SetBody(new_item);
            ADJ_body.Adjust();
        }
        ResetRotation();
        // Turns the idle spin back on for the new model.
        hasNotBeenRotated = true;
    }
    public void MouseDown()
    {
        hasNotBeenRotated = false;
        isRotation = true;
        posInit = Input.mousePosition;
        lastEuler = transform.eulerAngles;
    }
    void Update()
    {
        if (isRotation)
        {
            Vector3 pos = posInit - Input.mousePosition;
            // Each pixel of drag adds one degree. With both axes enabled, dragging 30 pixels to
            // the right gives pos.x = -30, which turns y by -30 from where the drag began.
            transform.eulerAngles = lastEuler + new Vector3(rotateVertical ? -pos.y : lastEuler.x, rotateHorizontal?pos.x:lastEuler.y, 0);
        }
        if (hasNotBeenRotated)
        {
            ADJ_body2.transform.eulerAngles = new Vector3(ADJ_body2.transform.eulerAngles.x, 
                ADJ_body2.transform.eulerAngles.y + (rotationSpeedIdle * Time.deltaTime),
                ADJ_body2.transform.eulerAngles.z);
        }
    }
    public void MouseUp()
    {
        isRotation = false;
        // Unparenting keeps ADJ_body2's world rotation. Zeroing this transform and then
        // reparenting moves the drag's rotation into ADJ_body2, so the next drag starts from zero.
        ADJ_body2.transform.parent = null;
        transform.eulerAngles = Vector3.zero;
        ADJ_body2.transform.parent = transform;
    }

    public void SetActive(bool active)
    {
        ADJ_body2.gameObject.SetActive(active);
    }
}
