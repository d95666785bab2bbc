/*
 * Popup that shows a name and stores a callback; Jugar runs that callback, if one was given, and
 * then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSurvival : TransitionUI
{
    public Text t_nombre;

    private System.Action onAction;

    public void ShowPopup(System.Action onAction, string nombre){
        this.onAction = onAction;
        t_nombre.text = nombre;
        Show();
    }

    public void Jugar(){
        onAction?.Invoke();
        Hide();
    }
}
