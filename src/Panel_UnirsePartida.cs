/*
 * Join-game panel shown and hidden by toggling its GameObject; at start it calls
 * InitTransition(false) on its honor popup.
 */
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;
using UnityEngine.UI;

public class Panel_UnirsePartida : MonoBehaviour
{
    public PopupHonor popupHonor;

    public void hide_Panel()
    {
        gameObject.SetActive(false);
    }

    void Start()
    {
        popupHonor.InitTransition(false);
    }

    public void show_Panel()
    {
        gameObject.SetActive(true);
    }

}
