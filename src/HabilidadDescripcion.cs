/*
 * Panel showing the selected tree node's name, description and cost, with the buy section visible
 * only when the node can be bought. Comprar checks the depth limit and the player's diamonds,
 * subtracts the cost and lets the node apply its effect. It then saves, refreshes the hero view
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HabilidadDescripcion : TransitionUI
{
    public HabilidadesController controller;
    public Text nameHabilidad, descripcion, costo;
    public HH hh_selected;
    public RecursoInsuficiente recursoInsuficiente;
    public GameObject containerComprar;
    public int depthEnable = 6;

    public void ShowDescripcion( HH hh)
    {
        this.hh_selected = hh;
        descripcion.text = hh.GetDescripcion();
        nameHabilidad.text = hh.GetName();
        costo.text = hh.GetDepthTreeElement().ToString();
        containerComprar.SetActive(hh.PuedeComprarse());

        hh_selected.Selected(true);
        Show();
    }

    public override void OnHide()
    {
        if (hh_selected)
        {
            hh_selected.Selected(false);
        }
        base.OnHide();
    }

    public void Comprar()
    {
        ShowDescripcion(hh_selected);

        // Nodes deeper than depthEnable are never bought; the call just returns after refreshing
        // the panel.
        if (hh_selected.nodeAction.nodeHabilidad.depthTree <= depthEnable)
        {
            // Cost equals depth: a node three steps from the base costs 3 diamonds.
            ushort diamantes = hh_selected.GetDepthTreeElement();

            if (DataStore1.dataUser.recursos.diamantes >= diamantes)
            {
                DataStore1.dataUser.recursos.diamantes -= diamantes;

                hh_selected.Comprar(diamantes);

                DataStore1.SaveDataUser();
                HeroLocalView.UpdateState();
                Hide();
            }
            else
            {
                recursoInsuficiente.Mostrar(null);
            }
        }
    }
}
