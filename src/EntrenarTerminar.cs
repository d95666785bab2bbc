/*
 * Panel for finishing a running training early by paying diamonds. ItemTraining records the item,
 * prices the finish from the hero's level and shows the panel. While the panel is shown, Update
 * refreshes the remaining time and closes it once the item stops training. Terminar pays and marks
 * the cooldown completado, and CanvasTrainingStats applies the result on its next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntrenarTerminar : TransitionUI
{
    public EntrenamientoController entrenamientoController;

    EntrenarItem itemTraining;
    public Text t_name;
    public Text t_diamantes;
    public Text t_tiempo;

    public float second;

    public FuncionIten funcionDiamantes;

    public void ItemTraining(EntrenarItem itemTraining)
    {

        this.itemTraining = itemTraining;
        this.itemTraining.Select();
        t_name.text = itemTraining.ItemName;

        // The price depends on the hero's level, not on the remaining time or the upgrade level.
        funcionDiamantes.value = DataStore1.dataUser.GetHeroSelect().data_status.Level;
        
        t_diamantes.text = "" + funcionDiamantes.GetValue();

        UpdateState();

        Show();
    }

    void Update()
    {
        // Closes the panel if the training ended on its own while it was open. UpdateState below
        // then does nothing because itemTraining is null.
        if (show && !itemTraining.entrenando)
        {
            CancelarSleccion();
        }
        if (show)
        {
            UpdateState();
        }
    }
    void UpdateState()
    {
        if (itemTraining && itemTraining.trainingStats.dataTraining.Length > 0)
        {
            second = (float)itemTraining.trainingStats.dataTraining[0].CoolDown();
            System.TimeSpan T = System.TimeSpan.FromSeconds(second);
            t_tiempo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)T.TotalHours, T.Minutes, T.Seconds);

        }
    }


    public void CancelarSleccion()
    {
        itemTraining = null;
        Hide();
    }

    public void Terminar()
    {
        if (ApplyTerminar())
        {
            Hide();
        }
        else
        {
            FindObjectOfType<RecursoInsuficiente>().Mostrar();
        }
    }

    bool ApplyTerminar()
    {
        // Every condition must hold: a training item, a stored cooldown and enough diamonds.
        // Otherwise nothing is spent.
        if (itemTraining && itemTraining.trainingStats.dataTraining != null && itemTraining.trainingStats.dataTraining.Length > 0 && DataStore1.dataUser.recursos.diamantes >= funcionDiamantes.GetValue())
        {
            DataStore1.dataUser.recursos.diamantes -= funcionDiamantes.GetValue();
            DataStore1.SaveDataUser();
            // This only flags completion; the stat is applied later by CanvasTrainingStats.Update.
            itemTraining.trainingStats.dataTraining[0].completado = true;
            return true;
        }
        else
        {
            return false;
        }
    }

}
