/*
 * Fills four stat labels for the selected inventory item. SetItem stores the item and redraws,
 * while Clear and Start redraw with no item, which blanks every label. Ring and necklace stats
 * come from the shared ring and necklace databases. For weapons, the hero index on
 * InventoryItemWeapon first picks that hero's weapon list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropiedadesInventario : MonoBehaviour
{
    public HeroDB db_hero;
    InventoryItem item;
    /// <summary>
    /// Needs at least four labels, filled in this order: physical attack, magic attack, physical
    /// defense, magic defense.
    /// </summary>
    public List<Text> propiedades;

    public void Clear()
    {
        item = null;
        UpdateState();
    }

    void Start()
    {
        UpdateState();
    }

    public void SetItem(InventoryItem item)
    {
        this.item = item;
        UpdateState();
    }

    /// <summary>
    /// Redraws only from the stored item. An item type the switch does not handle leaves the labels
    /// as they were.
    /// </summary>
    void UpdateState()
    {
        if (item == null)
        {
            propiedades[0].text = string.Empty;
            propiedades[1].text = string.Empty;
            propiedades[3].text = string.Empty;
            propiedades[2].text = string.Empty;
            return;
        }

        switch (item.type)
        {
            case TypeItem.Ring:
                DataRing data = item.dataItem as DataRing;
                RingDB.RingsItem item0 = db_hero.ringDB.ringsList[data.index_ring];
                // If a stat has a fraction, the int cast drops it, so 12.7 shows as 12.
                propiedades[0].text = string.Empty + (int)item0.phyAtk;
                propiedades[1].text = string.Empty + (int)item0.magAtk;
                propiedades[2].text = string.Empty + (int)item0.phyDef;
                propiedades[3].text = string.Empty + (int)item0.magDef;
                break;
            case TypeItem.Neck:
                DataNeck data1 = item.dataItem as DataNeck;
                NeckDB.NeckItem item1 = db_hero.neckDB.neckList[data1.index_neck];
                propiedades[0].text = string.Empty + (int)item1.phyAtk;
                propiedades[1].text = string.Empty + (int)item1.magAtk;
                propiedades[2].text = string.Empty + (int)item1.phyDef;
                propiedades[3].text = string.Empty + (int)item1.magDef;
                break;
            case TypeItem.Weapon:
                // The cast assumes weapon entries are built as InventoryItemWeapon, since that is
                // where the hero index lives.
                int index = (item as InventoryItemWeapon).index_hero;
                DataWeapon data2 = item.dataItem as DataWeapon;
                WeaponItem item2 = db_hero.AllHero[index].weaponDB.weaponList[data2.index_weapon];
                propiedades[0].text = string.Empty + (int)item2.phyAtk;
                propiedades[1].text = string.Empty + (int)item2.magAtk;
                propiedades[2].text = string.Empty + (int)item2.phyDef;
                propiedades[3].text = string.Empty + (int)item2.magDef;
                break;
        }

    }

}
