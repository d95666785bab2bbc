/*
 * Node that raises the hero's magical attack by its NodeAction's magAtk, which Init shows on the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHMagicalAttack : HH
{
    public Text t_plus;

    public override string GetName()
    {
        return "Ataque mágico";
    }
    public override string GetDescripcion()
    {
        return "Aumenta el ataque mágico del héroe.";
    }

    public override void Init(bool isPlaying)
    {
        t_plus.text = nodeAction.magAtk.ToString();
    }

    public override void Comprar(uint diamantes)
    {
        // Once learned, nothing happens, so the bonus is never doubled; the tree copy lets a reset
        // subtract it and refund the diamonds.
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            data.tree.magAtk += nodeAction.magAtk;
            data.tree.diamantes += diamantes;
            data.data_status.magAtk += nodeAction.magAtk;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
