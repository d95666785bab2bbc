/*
 * Resource shop. Start builds one RecursosItem per configured DataResourse and instantiates a list
 * element for each. Selecting an element forwards it to the description panel. ComprarRecurso
 * credits the selected pack's meat, diamonds and coins to the stored user and saves; with nothing
 * selected it does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataResourse
{
	public string name;

	public TypeResourse type;

	public TipoCompra tipoCompra;

	/// <summary>
	/// The Range attribute only limits the Inspector value to 0 or 1; the number is passed to the
	/// SMS component when buying.
	/// </summary>
	[Range(0f, 1f)]
	public int typeSms;

	/// <summary>
	/// Kept as text, shown as the price in the description panel and passed to the purchase popup.
	/// </summary>
	public string t_cost;

	public int value_coint;

	public int value_carne;

	public int value_diamante;
}

[Serializable]
public class RecursoIcon
{
	public string name;

	public TypeResourse type;

	public Sprite icon_2d;

	public GameObject icon_3d;
}

[Serializable]
public class RecursosItem
{
	public string name;

	public ElementRecursos element;

	public DataResourse dataResourse;
}

public class TiendaRecursos : TransitionUI
{
	public TiendaDescripcionRecursos tiendaDescripcionRecursos;

	public ElementRecursos element_prefab;

	public RectTransform content;

	public ElementRecursos elementSelect;

	public List<RecursoIcon> recursosInfo;

	public List<DataResourse> dataResourse;

	public List<RecursosItem> items;

	private void Start()
	{
		// Hides the template so only the clones made by CreateItem are visible.
		this.element_prefab.gameObject.SetActive(false);
		this.LoadItems();
		this.GenerateItems();
	}

	/// <summary>
	/// Returns the first entry whose type matches, or null; ElementRecursos.Init and the
	/// description panel read its icons directly, so every resource type in use needs an entry
	/// here.
	/// </summary>
	public RecursoIcon GetRecursoIcon(DataResourse dr)
	{
		for (int i = 0; i < this.recursosInfo.Count; i++)
		{
			if (this.recursosInfo[i].type == dr.type)
			{
				return this.recursosInfo[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Appends to items without clearing it, so it is meant to run once, from Start.
	/// </summary>
	public void LoadItems()
	{
		int num = 0;
		for (int i = 0; i < this.dataResourse.Count; i++)
		{
			this.items.Add(new RecursosItem
			{
				name = this.dataResourse[i].name,
				dataResourse = this.dataResourse[i]
			});
			num++;
		}
	}

	public void GenerateItems()
	{
		for (int i = 0; i < this.items.Count; i++)
		{
			this.CreateItem(this.items[i]);
		}
	}

	public void CreateItem(RecursosItem item)
	{
		item.element = UnityEngine.Object.Instantiate<ElementRecursos>(this.element_prefab, this.content);
		item.element.gameObject.SetActive(true);
		item.element.Select(false);
		item.element.Init(item, this);
	}

	/// <summary>
	/// Clicking the current selection again does nothing; otherwise the old highlight is cleared
	/// before the new element is highlighted and described.
	/// </summary>
	public void SelectElement(ElementRecursos element)
	{
		if (this.elementSelect == element)
		{
			return;
		}
		if (this.elementSelect)
		{
			this.elementSelect.Select(false);
		}
		this.elementSelect = element;
		element.Select(true);
		this.tiendaDescripcionRecursos.Select(element);
	}

	public void ComprarRecurso()
	{
		if (this.elementSelect)
		{
			DataResourse dataResourse = this.elementSelect.recursosItem.dataResourse;
			DataStore1.dataUser.recursos.PlusComida((uint)dataResourse.value_carne);
			DataStore1.dataUser.recursos.diamantes += dataResourse.value_diamante;
			DataStore1.dataUser.recursos.monedas += dataResourse.value_coint;
			DataStore1.SaveDataUser();
			HeroLocalView.UpdateState();
		}
	}
}
