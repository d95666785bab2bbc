/*
 * Reward panel that closes the popup sequence. It fills the diamond and coin texts from the
 * level's configuration, then waits for Hide, whose end-of-animation event releases the waiting
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using Adventure;

public class Adv_Popup_Info : PopupWait<DataPopup_Info>
{

    public GameObject container;
    public GameObject triggerHide;
    public Adv_Popup popup;
    public AdventureDB adventureDB;

    public Text diamantes;
    public Text monedas;

    public Animator anim;

    public bool show = false;

    public void Init()
    {
        container.SetActive(false);
    }

    public override void PopupShow(DataPopup_Info data)
    {
        show = true;
        container.SetActive(true);
 
        // Looks up the level by world index and by the level's indexMap, so both must be valid
        // indices into adventureDB.
        SettingLevel configLevel = adventureDB.word[data.worldAventura].levels[data.dataAppLevel.indexMap];

        // triggerUnloked selects recompensa_1; every other case uses recompensa_2.
        if (data.dataAppLevel.triggerUnloked)
        {
             diamantes.text = configLevel.recompensa_1.diamantes.ToString();
             monedas.text = configLevel.recompensa_1.monedas.ToString();

        }

        else
        {
            diamantes.text = configLevel.recompensa_2.diamantes.ToString();
            monedas.text = configLevel.recompensa_2.monedas.ToString();

        }
        


        anim.Play("show", 0, 0);
    }

    /// <summary>
    /// Does nothing unless the panel is showing. It also plays the parent popup's hide animation,
    /// so both close at once.
    /// </summary>
    public void Hide()
    {
        if (show)
        {
            anim.Play("hide", 0, 0);
            popup.Hide();
            show = false; 
        }
    }

    #region Events Anim
    public void OnEndShow()
    {
        // triggerHide becomes active only after the show animation has finished.
        triggerHide.SetActive(true);
    }

    public void OnEndHide()
    {
        // Hide-animation end event. Deactivating the panel and calling EndPopup lets
        // Adv_Popup.Mostrar continue to its final step.
        container.SetActive(false);
        triggerHide.SetActive(false);

        EndPopup();
    }
    #endregion

}
