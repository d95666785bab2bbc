using UnityEngine;
using UnityEngine.UI;

public partial class TiendaVinneta : MonoBehaviour
{
    public Button boton;

    public void Select(bool select)
    {
        transform.localScale = select ? scale_select : scale_deselect;
        // The selected tab's button is disabled so its own tab cannot be reselected.
        boton.interactable = !select;
    }
}
