/*
 * Node that raises the hero's energy by its NodeAction's energyPoint, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHEnergy : HH
{
    public Text t_plus;

    public override string GetName()
    {
        return "Energía";
    }
    public override string GetDescripcion()
    {
        return "Aumenta la energía del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.energyPoint.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            // The amount goes into both the tree totals and the live stats. The tree copy,
            // together with the diamonds paid, is what a reset subtracts and refunds.
            data.tree.energyPoint += nodeAction.energyPoint;
            data.tree.diamantes += diamantes;
            data.data_status.energyPoint += nodeAction.energyPoint;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
