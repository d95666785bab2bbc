/*
 * Node that raises the hero's physical defense by its NodeAction's phyDef, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHPhysicalDefense : HH {
    public Text t_plus;
    public override string GetName()
    {
        return "Defensa física";
    }
    public override string GetDescripcion()
    {
        return "Aumenta la defensa física del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.phyDef.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        // Once learned, nothing happens, so the bonus is never doubled; the tree copy lets a reset
        // subtract it and refund the diamonds.
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            data.tree.phyDef += nodeAction.phyDef;
            data.tree.diamantes += diamantes;
            data.data_status.phyDef += nodeAction.phyDef;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
