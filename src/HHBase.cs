using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Node with no effect; buying only records it and the diamonds paid.
/// </summary>
public class HHBase : HH
{
    public override string GetName()
    {
        return "None";
    }
    public override string GetDescripcion()
    {
        return "Descripcion B";
    }

    public override void Init(bool isPlaying)
    {
    }

    public override void Comprar(uint diamantes)
    {
        // Diamonds spent are added up for the reset refund.
        DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero).tree.diamantes += diamantes;
        Comprado();
    }
}
