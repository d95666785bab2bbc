/*
 * Wraps PanelInsuficiente. Awake hides it without animation. Mostrar stores an optional callback
 * and shows the panel, and Ocultar clears the callback and hides it.
 */
using UnityEngine;

public class RecursoInsuficiente : MonoBehaviour
{
    public PanelInsuficiente panelInsuficiente;

    void Awake()
    {
        panelInsuficiente.InitTransition(false);
    }
    public void Mostrar(System.Action action=null)
    {
        panelInsuficiente.action = action;
        panelInsuficiente.Show();    
    }
    public void Ocultar()
    {
        panelInsuficiente.action = null;
        panelInsuficiente.Hide();
    }
}
