/*
 * Shows one shop offer as a tile. Init picks the icon for a weapon, ring or necklace offer from
 * TiendaItems.heroDB, while an offer of type None hides the icon and cannot be selected. A click
 * forwards the tile to TiendaItems.SelectElement only while it is enabled, and Select only toggles
 * the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementItems : MonoBehaviour
{
    TiendaItems tiendaItems;
    [HideInInspector] public ItemItem itemItem;
    public Image img;
    public Image i_select;
    public bool enable;

    public void Init(ItemItem itemItem, TiendaItems tiendaItems)
    {
        this.tiendaItems = tiendaItems;
        this.itemItem = itemItem;
        // Every handled type leaves the tile selectable; only the None case below sets this back
        // to false.
        enable = true;
        switch (itemItem.type)
        {
            case TypeItem.Weapon:
                DataOfertaWeapon data = itemItem.dataItem as DataOfertaWeapon;
                // Weapon offers carry a hero index, which selects that hero's weapon list before
                // index_item picks the icon.
                int index = (itemItem.dataItem as DataOfertaWeapon).index_hero;
                WeaponItem[] weaponList = tiendaItems.heroDB.AllHero[index].weaponDB.weaponList;
                img.sprite = weaponList[data.index_item].icon_1;
                break;
            case TypeItem.Ring:
                DataOfertaItem data1 = itemItem.dataItem;
                RingDB.RingsItem[] ringsList = tiendaItems.heroDB.ringDB.ringsList;
                img.sprite = ringsList[data1.index_item].icon_1;
                break;
            case TypeItem.Neck:
                DataOfertaItem data2 = itemItem.dataItem;
                NeckDB.NeckItem[] neckList = tiendaItems.heroDB.neckDB.neckList;
                img.sprite = neckList[data2.index_item].icon_1;
                break;
            case TypeItem.None:
                img.gameObject.SetActive(false);
                enable = false;
                break;
        }
    }

    public void Select(bool select)
    {
        i_select.gameObject.SetActive(select);
    }

    public void ButtonSelect()
    {
        if (enable)
        {
            tiendaItems.SelectElement(this);
        }

    }
}
