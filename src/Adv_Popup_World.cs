/*
 * Unlocked-world panel that works like the record panel without any text. It waits for Hide, then
 * for the hide animation's end event, before calling EndPopup.
 */
using UnityEngine;
using UnityEngine.UI;
using Adventure;

public class Adv_Popup_World : PopupWait<DataPopup_World>
{
    public GameObject container;
    public GameObject triggerHide;
    public Animator anim;

    public bool show = false;

    public void Init()
    {
        container.SetActive(false);
    }



    public override void PopupShow(DataPopup_World data)
    {
        show = true;
        container.SetActive(true);
       
        anim.Play("show", 0, 0);

    }

    public void Quitar()
    {
        container.SetActive(false);
        triggerHide.SetActive(false);

        EndPopup();
    }
    public void Hide()
    {
        // The show flag keeps repeated Hide calls from replaying the animation.
        if (show)
        {
            anim.Play("hide", 0, 0);
            show = false;
        }
    }

    #region Events Anim
    public void OnEndShow()
    {
        // triggerHide is enabled only once the show animation has finished.
        triggerHide.SetActive(true);
    }

    public void OnEndHide()
    {
        Quitar();
    }
    #endregion
}
