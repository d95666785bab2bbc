/*
 * Base for panels that fade in and out through an Animator, tracking visibility in show. Show and
 * Hide act only when the state changes and then call the OnShow or OnHide hook. EndAnimator runs
 * any pending on_hide, clears it and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class TransitionUI : MonoBehaviour
{
    public CanvasGroup cg;
    public bool show = false;
    public Animator anima;
    public System.Action on_hide;

    public virtual void InitTransition(bool show = false)
    {
        // Sets the state with no animation, matching the active flag and alpha to it.
        this.show = show;
        if (show == false)
        {
            gameObject.SetActive(false);
            cg.alpha = 0;
        }
        else
        {
            gameObject.SetActive(true);
            cg.alpha = 1;
        }
    }

    public void Show()
    {
        if (show == false)
        {
            gameObject.SetActive(true);
            show = true;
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
            // Cleared after running so each callback fires for a single hide.
            on_hide = null;
        }

        gameObject.SetActive(false);
    }
}
