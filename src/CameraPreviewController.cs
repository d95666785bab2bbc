/*
 * Swaps the preview model using a hide and show animation. Clear and SetItem create the new body,
 * start the hide animation, keep the body as pending, and store `on_hide`. When the hide animation
 * ends, EndAnimator must be called. It runs `on_hide` once, which passes the body to the
 * CameraPreviewRotation.SetBody coroutine and starts the show animation.
 */
using UnityEngine;
using System;

public class CameraPreviewController : MonoBehaviour
{
    public CameraPreviewAdjust cameraPreviewAdjust;
    public CameraPreviewRotation item;

    public bool show;
    public Animator anima;

    public System.Action on_hide;//parte do hide para SHOW
    private GameObject pending_body;

    /// <summary>
    /// Only the latest `on_hide` is kept, so a body from an earlier request that was never shown is
    /// destroyed here rather than left in the scene.
    /// </summary>
    private void ReplacePending(GameObject body)
    {
        if (pending_body) Destroy(pending_body);
        pending_body = body;
    }

    public void Clear()
    {
        GameObject body = new GameObject();
        body.name = "body";
        Hide();
        ReplacePending(body);
        on_hide= () => {
            // Cleared before the hand-off, so a later ReplacePending cannot destroy a body that
            // SetBody now owns.
            pending_body = null;
            StartCoroutine(item.SetBody(body));
            Show();
        };
    }
    public void SetItem(GameObject body_prefab)
    {
        GameObject body_new;
        if (body_prefab)
        {
            body_new = Instantiate(body_prefab);
        }
        else
        {
            // When no prefab is given, a cube primitive is used in its place.
            body_new = GameObject.CreatePrimitive(PrimitiveType.Cube);
        }
        body_new.name = "body";
        Hide();
        ReplacePending(body_new);
        on_hide= () => {
            pending_body = null;
            StartCoroutine(item.SetBody(body_new));
            Show();
        };
    }
    /// <summary>
    /// Sets the visible state directly, with no animation, then refits the camera viewport.
    /// </summary>
    public void InitTransition(bool show) 
    {
        this.show = show;
        if (!show)
        {
            item.SetActive(false);
        }
        else
        {
            item.SetActive(true);
        }
        cameraPreviewAdjust.LoadMode();
    }

    public void Show()
    {
        if (!show)
        {
            item.SetActive(true);
            show = true;
            // The show flag guards Show and Hide, so repeated calls don't restart the animation.
            // Play with time 0 starts the state from its beginning on layer 0.
            anima.Play("show", 0, 0);
            OnShow();
        }
    }
    public virtual void OnShow()
    {

    }
    public void Hide()
    {
        if (show)
        {
            show = false;
            anima.Play("hide", 0, 0);
            OnHide();
        }
    }
    public virtual void OnHide()
    {

    }
    public void EndAnimator()
    {
        if (on_hide != null)
        {
            on_hide();
            on_hide = null;
        }
    }
}
