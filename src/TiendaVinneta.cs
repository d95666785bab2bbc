/*
 * Shows a tab button's state. Selecting it applies scale_select and disables the button, so the
 * active tab can't be pressed again.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TiendaVinneta : MonoBehaviour
{
    public Button boton;
    public Vector3 scale_select = Vector3.one, scale_deselect = Vector3.one;

    public void Select(bool select)
    {
        transform.localScale = select ? scale_select : scale_deselect;
        boton.interactable = !select;
    }
}
