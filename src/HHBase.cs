using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Node with no effect; buying only records it.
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
        Comprado();
    }
}
