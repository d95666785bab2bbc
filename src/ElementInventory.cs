/*
 * Shows one owned item as a tile in the inventory shop. Init is called by TiendaInventario: it
 * picks the icon from the hero database by the item's type and index, and marks the tile as
 * equipped when a hero in the saved user data wears it. The equipped flag is read by the
 * description panel to allow or block selling. A click hands the tile back to
 * TiendaInventario.SelectElement, which toggles its highlight through Select.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElementInventory : MonoBehaviour
{

    TiendaInventario tiendaInventario;
    [HideInInspector] public InventoryItem inventoryItem;
    public Image img;
    public GameObject equip;
    public Image i_select;
    public bool is_equip;

    public void Init(InventoryItem inventoryItem, TiendaInventario tiendaInventario)
    {
        this.tiendaInventario = tiendaInventario;
        this.inventoryItem = inventoryItem;
        List<DataHero> list = DataStore1.dataUser.data_hero;
        // The flag is reset to unequipped first because the loops below can only set it to true,
        // so an item that no hero wears stays false.
        ItemEquip(false);
        switch (inventoryItem.type)
        {
            case TypeItem.Weapon:
                DataWeapon data = inventoryItem.dataItem as DataWeapon;
                // Weapon icons are stored per hero, so the hero index from InventoryItemWeapon
                // picks that hero's weaponDB before the weapon index picks the entry.
                int index = (inventoryItem as InventoryItemWeapon).index_hero;
                WeaponItem[] weaponList = tiendaInventario.heroDB.AllHero[index].weaponDB.weaponList;
                img.sprite = weaponList[data.index_weapon].icon_1;

                for (int i = 0; i < list.Count; i++)
                {
                    // A weapon counts as equipped only when the same hero wears it, whereas the
                    // ring and necklace checks below match any hero.
                    if (list[i].index_hero == index && list[i].data_status.weaponEquip == data.index_weapon)
                    {
                        ItemEquip(true);
                        break;
                    }
                }
                break;
            case TypeItem.Ring:
                DataRing data1 = inventoryItem.dataItem as DataRing;
                RingDB.RingsItem[] ringsList = tiendaInventario.heroDB.ringDB.ringsList;
                img.sprite = ringsList[data1.index_ring].icon_1;

                for (int i = 0; i < list.Count; i++)
                {
                    // A ring matches either ring slot of any hero. For example, ring 4 sitting in
                    // the first hero's ring2Equip marks the tile as equipped.
                    if (list[i].data_status.ring1Equip == data1.index_ring || list[i].data_status.ring2Equip == data1.index_ring)
                    {
                        ItemEquip(true);
                        break;
                    }
                }
                break;
            case TypeItem.Neck:
                DataNeck data2 = inventoryItem.dataItem as DataNeck;
                NeckDB.NeckItem[] neckList = tiendaInventario.heroDB.neckDB.neckList;
                img.sprite = neckList[data2.index_neck].icon_1;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].data_status.neckEquip == data2.index_neck)
                    {
                        ItemEquip(true);
                        break;
                    }
                }
                break;
        }
    }

    public void ItemEquip(bool is_equip)
    {
        this.is_equip = is_equip;
        equip.SetActive(is_equip);
    }

    public void Select(bool select)
    {
        i_select.gameObject.SetActive(select);
    }

    public void ButtonSelect()
    {
        tiendaInventario.SelectElement(this);
    }
}
