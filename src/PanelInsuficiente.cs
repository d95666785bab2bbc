/*
 * Panel that sends the player to the shop. GoTienda plays the Transicion_Panel transition and,
 * when it completes, sets the shop to open on resources, runs the optional action and loads the
 * Tienda scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class PanelInsuficiente : TransitionUI
{
    public System.Action action;

    public void GoTienda()
    {
        GameObject.FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            // TiendaController.Init reads this static field in the next scene and then resets it.
            TiendaController.panelShowOnStart = TypePanelTienda.Recursos;
            if (action != null)
            {
                action();
            }
            SceneManager.LoadScene("Tienda");
        });
    }
}
