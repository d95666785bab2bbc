/*
 * Confirmation panel for starting a training. SelectItem fills it with the item's name, diamond
 * cost, food and duration, then shows it. Entrenar tries to start the training: it hides the panel
 * on success and shows the insufficient-resources notice on failure. CancelarSleccion drops the
 * item and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntrenarMensaje : TransitionUI {

    public EntrenamientoController entrenamientoController;

    EntrenarItem entrenarItem;

    public Text t_name;
    public Text t_diamantes;
    public Text t_comida;
    public Text t_tiempo;

    public float second;

    public void SelectItem(EntrenarItem entrenarItem)
    {
        this.entrenarItem = entrenarItem;
        this.entrenarItem.Select();
        t_name.text = entrenarItem.ItemName;
        t_diamantes.text = "" + entrenarItem.funcionDiamantes.GetValue();
        t_comida.text = "" + entrenarItem.comida;
        // The duration comes from the same curve StartEntrenamiento uses, so the shown time
        // matches the cooldown that will be created.
        second = entrenarItem.funcionTiempo.GetValue();

        System.TimeSpan T=System.TimeSpan.FromSeconds(second);
        t_tiempo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)T.TotalHours, T.Minutes, T.Seconds);

   
        Show();
    }

    public void CancelarSleccion()
    {
        entrenarItem = null;
        Hide();
    }

    public void Entrenar()
    {
        if (entrenarItem.StartEntrenamiento())
        {
            Hide();
        }
        else
        {
            FindObjectOfType<RecursoInsuficiente>().Mostrar();
        }
    }

}
