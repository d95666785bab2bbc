/*
 * Node that raises the hero's physical attack by its NodeAction's phyAtk, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHPhysicalAttack : HH
{
    public Text t_plus;
    public override string GetName()
    {
        return "Ataque físico";
    }
    public override string GetDescripcion()
    {
        return "Aumenta el ataque físico del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.phyAtk.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        // Once learned, nothing happens, so the bonus is never doubled; the tree copy lets a reset
        // subtract it and refund the diamonds.
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            data.tree.phyAtk += nodeAction.phyAtk;
            data.tree.diamantes += diamantes;
            data.data_status.phyAtk += nodeAction.phyAtk;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
