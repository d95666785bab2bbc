/*
 * Confirmation popup for joining a game with an honor bet. It shows the amount, offers the enter
 * button only when the user's gloria covers it, and Entrar runs the stored callback before hiding.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupHonor : TransitionUI
{
    public GameObject b_entrar;
    public GameObject t_insuficiente;
    public Text t_count;

    private Action onAction;

    public void ShowPopup(Action onAction, int honor)
    {
        this.onAction = onAction;

        t_count.text = honor.ToString();

        bool suficiente = (int)DataStore1.dataUser.recursos.gloria >= honor;

        b_entrar.SetActive(suficiente);
        t_insuficiente.SetActive(!suficiente);

        Show();
    }

    public void Entrar()
    {
        if (onAction != null)
        {
            onAction();
        }
        Hide();
    }
}
