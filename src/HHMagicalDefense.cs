/*
 * Node that raises the hero's magical defense by its NodeAction's magDef, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHMagicalDefense : HH
{
    public Text t_plus;

    public override string GetName()
    {
        return "Defensa mágica";
    }
    public override string GetDescripcion()
    {
        return "Aumenta la defensa mágica del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.magDef.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        // Once learned, nothing happens, so the bonus is never doubled; the tree copy lets a reset
        // subtract it and refund the diamonds.
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            data.tree.magDef += nodeAction.magDef;
            data.tree.diamantes += diamantes;
            data.data_status.magDef += nodeAction.magDef;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
