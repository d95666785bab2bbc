/*
 * Star panel that ends on its own: the show animation's end event hides it and releases the
 * waiting sequence, with no Hide step.
 */
using UnityEngine;
using UnityEngine.UI;
using Adventure;

public class Adv_Popup_Starts : PopupWait<DataPopup_Starts>
{

    public GameObject container;
    public Image img;
    public Animator anim;

    public void Init()
    {
        container.SetActive(false);
    }

    public override void PopupShow(DataPopup_Starts data)
    {
        
        container.SetActive(true);
        // The star count from the node's user data indexes the detail panel's star sprites, e.g. 2
        // stars picks estrellas[2].
        img.sprite = data.tabloide.detalles.estrellas[data.node.dataUserLevel[0].stars];
        anim.Play("show", 0, 0);
    }
    

    #region Events Anim
    public void OnEndShow()
    {
        container.SetActive(false);

        EndPopup();
    }
    #endregion

}
