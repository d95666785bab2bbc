/*
 * Base for the weapon, ring and neck entries in the inventory list. Each entry holds its list
 * position, the owning hero's stats and the equipped and selection markers. Clicks go to
 * ItemsListController. Subclasses supply the display name and description.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ItemsList : MonoBehaviour
{
    ItemsListController listado;
    public StatsDB.HeroStatsSetting heroStatsSetting;

    public GameObject equipado;
    public Image marco;
    public Image img;

    public bool selected;

    public int index;

    /// <summary>
    /// Clones come from prefabs that ItemsListController deactivates, so Init activates them. It
    /// also resets the selection so a rebuilt entry starts unselected.
    /// </summary>
    public void Init(int index, ItemsListController listado, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        Select(false);

        gameObject.SetActive(true);
        
        this.index = index;

        this.listado = listado;

        this.heroStatsSetting = heroStatsSetting;

        Equipado(equiped);
    }

    public void UpdateState(bool equiped)
    {
        Equipado(equiped);
    }

    public void Equipado(bool equip)
    {
        equipado.SetActive(equip);
    }

  

    public void Select(bool select)
    {
        // ItemsListController reads this flag to tell a first click, which previews, from a second
        // click, which equips.
        selected = select;
        marco.gameObject.SetActive(select);
    }

    public void OnClick()
    {
        listado.SelectListItem(this);
    }

    public abstract string GetNameItem();

    public abstract string GetDescriptionItem();
}
