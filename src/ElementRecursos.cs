/*
 * List entry for one resource pack: Init stores the item and its shop and sets the 2D icon, its
 * button asks the shop to select it, and Select toggles the highlight image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementRecursos : MonoBehaviour
{
	private TiendaRecursos tiendaItems;

	[HideInInspector]
	public RecursosItem recursosItem;

	public Image img;

	public Image i_select;

	public void Init(RecursosItem recursosItem, TiendaRecursos tiendaRecursos)
	{
		this.tiendaItems = tiendaRecursos;
		this.recursosItem = recursosItem;
		this.img.sprite = tiendaRecursos.GetRecursoIcon(recursosItem.dataResourse).icon_2d;
	}

	public void Select(bool select)
	{
		this.i_select.gameObject.SetActive(select);
	}

	public void ButtonSelect()
	{
		this.tiendaItems.SelectElement(this);
	}
}
