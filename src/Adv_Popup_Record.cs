/*
 * Shows the level's highestDate on a new-record panel and keeps the popup sequence waiting until
 * its hide animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Adventure;

public class Adv_Popup_Record : PopupWait<DataPopup_Record>
{
    public GameObject container;
    public GameObject triggerHide;
    public Animator anim;
    public Text text;

    public bool show = false;

    public void Init()
    {
        container.SetActive(false);
    }



    public override void PopupShow(DataPopup_Record data)
    {

        show = true;

        text.text = data.dataUserLevel.highestDate.ToString();
        container.SetActive(true);
        anim.Play("show", 0, 0);

    }

    /// <summary>
    /// The only path here that calls EndPopup. It runs from the hide animation's end event.
    /// </summary>
    public void Quitar()
    {
        container.SetActive(false);
        triggerHide.SetActive(false);

        EndPopup();
    }
    public void Hide()
    {
        // The show flag makes repeated Hide calls play the hide animation only once.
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
