/*
 * Node that raises the hero's hit points by its NodeAction's hitPoint, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHHitPoint : HH
{
    public Text t_plus;

    public override string GetName()
    {
        return "Vida";
    }
    public override string GetDescripcion()
    {
        return "Aumenta los puntos de vida del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.hitPoint.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        // Once learned, nothing happens, so the bonus and the cost record are never added twice;
        // the tree copy is what a reset undoes.
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            data.tree.hitPoint += nodeAction.hitPoint;
            data.tree.diamantes += diamantes;
            data.data_status.hitPoint += nodeAction.hitPoint;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
