/*
 * Backdrop shown behind the skill picker. The show flag stops Show or Hide from restarting an
 * animation that is already in that state. Hide only starts the "hide" animation; the object stays
 * active until EndAnimator deactivates it.
 */
using UnityEngine;

public class HeroHabilidadFondoIntermedio : MonoBehaviour
{
    public CanvasGroup cg;

    public bool show;
    public Animator anima;

    public void InitTransition(bool show)
    {
        // Only the hidden case does anything: it deactivates the object and makes it fully
        // transparent.
        if (!show)
        {
            gameObject.SetActive(false);
            cg.alpha = 0;
        }
        else
        {

        }
    }

    public void Show()
    {
        if (!show)
        {
            gameObject.SetActive(true);
            show = true;
            // Plays from normalized time 0 so the fade always starts from the beginning.
            anima.Play("show", 0,0);
        }
    }

    public void Hide()
    {
        if (show)
        {
            show = false;            
            anima.Play("hide", 0, 0);
        }
    }

    /// <summary>
    /// Deactivates the object without changing show.
    /// </summary>
    public void EndAnimator()
    {
        gameObject.SetActive(false);
    }
}
