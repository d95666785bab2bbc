/*
 * Fills four stat labels for the selected shop offer, the same way PropiedadesInventario does for
 * owned items. SetItem stores the offer and redraws, and Clear and Start blank the labels. Ring
 * and necklace stats are read by the offer's index_item. Weapon stats are read by index_item
 * inside the weapon list of the hero named in DataOfertaWeapon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropiedadesItem : MonoBehaviour
{
    public HeroDB db_hero;
    ItemItem item;
    /// <summary>
    /// Needs at least four labels: physical attack, magic attack, physical defense and magic
    /// defense, in that order.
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

    public void SetItem(ItemItem item)
    {
        this.item = item;
        UpdateState();
    }

    /// <summary>
    /// With no offer stored, every label is emptied. An offer type the switch does not list, such
    /// as None, leaves the labels unchanged.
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
                //Propiedades en anillos
                RingDB.RingsItem item1 = db_hero.ringDB.ringsList[item.dataItem.index_item];
                propiedades[0].text = string.Empty + (int)item1.phyAtk;
                propiedades[1].text = string.Empty + (int)item1.magAtk;
                propiedades[2].text = string.Empty + (int)item1.phyDef;
                propiedades[3].text = string.Empty + (int)item1.magDef;
                break;
            case TypeItem.Neck:
                //Propiedades en collares
                NeckDB.NeckItem item2 = db_hero.neckDB.neckList[item.dataItem.index_item];
                propiedades[0].text = string.Empty + (int)item2.phyAtk;
                propiedades[1].text = string.Empty + (int)item2.magAtk;
                propiedades[2].text = string.Empty + (int)item2.phyDef;
                propiedades[3].text = string.Empty + (int)item2.magDef;
                break;
            case TypeItem.Weapon:
                //Propiedades en armas
                int index = (item.dataItem as DataOfertaWeapon).index_hero;
                WeaponItem item3 = db_hero.AllHero[index].weaponDB.weaponList[item.dataItem.index_item];
                propiedades[0].text = string.Empty + (int)item3.phyAtk;
                propiedades[1].text = string.Empty + (int)item3.magAtk;
                propiedades[2].text = string.Empty + (int)item3.phyDef;
                propiedades[3].text = string.Empty + (int)item3.magDef;
                break;
        }

    }

}
