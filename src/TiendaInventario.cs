/*
 * Runs the inventory shop. LoadItems turns the user's saved necklaces, rings and per-hero weapons
 * into InventoryItem entries and clones one ElementInventory tile per entry. SelectElement keeps
 * one tile highlighted and feeds the description panel. VenderItemSelect credits the sell price,
 * removes the item from the saved data and rebuilds everything. Each entry remembers its position
 * in its saved source list, which selling uses for removal, so the list is rebuilt after every
 * sale to keep those positions current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using caltaVia.UI;

[System.Serializable]
public class InventoryItemWeapon : InventoryItem
{
    /// <summary>
    /// Selects which hero's weapon database and saved weapon list the entry belongs to.
    /// </summary>
    public int index_hero;
}

[System.Serializable]
public class InventoryItem
{
    public string name;
    public int index_item;
    /// <summary>
    /// Position of the item in its saved source list at load time; for weapons, its position inside
    /// that hero's weapon_pay.
    /// </summary>
    public int index_data;
    public TypeItem type;
    /// <summary>
    /// The tile created for this entry; ClearItems destroys it through this reference.
    /// </summary>
    public ElementInventory element;
    public DataItem dataItem;
}

public class TiendaInventario : TransitionUI
{
    public HeroDB heroDB;
    public TiendaDescripcionInventario tiendaDescripcionInventario;
    public ElementInventory element_prefab;
    public RectTransform content;
    public List<InventoryItem> items;
   

    public ElementInventory elementSelect;


    void Start()
    {
        // The prefab is a hidden template, and CreateItem activates each clone.
        element_prefab.gameObject.SetActive(false);
        LoadItems();
    }

    public void Reload()
    {
        // Order matters: the panel is cleared and the old tiles destroyed before LoadItems, which
        // only appends to items.
        tiendaDescripcionInventario.Clear();
        ClearItems();
        LoadItems();
    }

    public void LoadItems()
    {
        List<DataNeck> list = DataStore1.dataUser.data_neck_pay;
        for (int i = 0; i < list.Count; i++)
        {
            // Necklaces come first, then rings, then weapons, so tiles appear in that order.
            items.Add(new InventoryItem { index_data = i, name = list[i].name, index_item = list[i].index_neck, type = TypeItem.Neck, dataItem = list[i] });
        }

        List<DataRing> list2 = DataStore1.dataUser.data_ring_pay;
        for (int i = 0; i < list2.Count; i++)
        {
            items.Add(new InventoryItem { index_data = i, name = list2[i].name, index_item = list2[i].index_ring, type = TypeItem.Ring, dataItem = list2[i] });
        }

        List<DataWeaponHero> list3 = DataStore1.dataUser.data_weapon_pay;
        for (int i = 0; i < list3.Count; i++)
        {
            List<DataWeapon> weapon_pay = list3[i].weapon_pay;
            for (int j = 0; j < weapon_pay.Count; j++)
            {
                // A hero whose weapon_pay holds three weapons gives entries with index_data 0, 1
                // and 2, all sharing that hero's index_hero.
                items.Add(new InventoryItemWeapon
                {
                    index_data = j,
                    name = weapon_pay[j].name,
                    index_hero = list3[i].index_hero,
                    index_item = weapon_pay[j].index_weapon,
                    type = TypeItem.Weapon,
                    dataItem = weapon_pay[j]
                });
            }
        }

        GenerateItems();
    }

    public void GenerateItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            CreateItem(items[i]);
        }
    }

    public void CreateItem(InventoryItem item)
    {
        item.element = Instantiate(element_prefab, content);
        item.element.gameObject.SetActive(true);
        item.element.Select(false);
        item.element.Init(item, this);
    }

    public void ClearItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items[i].element.gameObject);
        }
        items.Clear();
        elementSelect = null;
    }

    public void SelectElement(ElementInventory element)
    {
        // Clicking the selected tile again does nothing; otherwise the old tile is unhighlighted
        // before the new one is.
        if (elementSelect == element) return;
        if (elementSelect)
        {
            elementSelect.Select(false);
        }

        elementSelect = element;
        element.Select(true);
        tiendaDescripcionInventario.Select(element);
    }

    public void VenderItemSelect()
    {
        if (elementSelect)
        {
            // Payment runs first because Cobrar reads elementSelect's item, which must still
            // describe the sold entry.
            Cobrar();
            switch (elementSelect.inventoryItem.type)
            {
                case TypeItem.Weapon:
                    DataWeaponHero dataUser = DataStore1.dataUser.GetWeaponPay((elementSelect.inventoryItem as InventoryItemWeapon).index_hero);
                    // RemoveAt uses the load-time index. Selling index_data 1 of three weapons
                    // removes the middle one, and Reload then renumbers the last one to 1.
                    dataUser.weapon_pay.RemoveAt(elementSelect.inventoryItem.index_data);
                    DataStore1.SaveDataUser();
                    break;
                case TypeItem.Ring:
                    DataStore1.dataUser.data_ring_pay.RemoveAt(elementSelect.inventoryItem.index_data);
                    DataStore1.SaveDataUser();
                    break;
                case TypeItem.Neck:
                    DataStore1.dataUser.data_neck_pay.RemoveAt(elementSelect.inventoryItem.index_data);
                    DataStore1.SaveDataUser();
                    break;
            }
            Reload();
        }
    }

    /// <summary>
    /// Looks up the selected item's SellPrice by type, adds it to the saved coins and saves. A type
    /// the switch does not handle pays 0.
    /// </summary>
    public void Cobrar()
    {
        InventoryItem item = elementSelect.inventoryItem;
        int pay = 0;
        switch (item.type)
        {

            case TypeItem.Ring:
                DataRing data = item.dataItem as DataRing;
                RingDB.RingsItem item2 = heroDB.ringDB.ringsList[data.index_ring];
                pay = item2.SellPrice();
                break;
            case TypeItem.Neck:
                DataNeck data1 = item.dataItem as DataNeck;
                NeckDB.NeckItem item1 = heroDB.neckDB.neckList[data1.index_neck];
                pay = item1.SellPrice();
                break;
            case TypeItem.Weapon:
                int index = (item as InventoryItemWeapon).index_hero;
                DataWeapon data2 = item.dataItem as DataWeapon;
                WeaponItem item3 = heroDB.AllHero[index].weaponDB.weaponList[data2.index_weapon];
                pay = item3.SellPrice();
                break;
        }

        // Se le paga al jugador
        DataRecursos dataUserRecursos = DataStore1.dataUser.recursos;
        // The coins are cast to int before the price is added, so the stored sum is an integer.
        dataUserRecursos.monedas = (int)dataUserRecursos.monedas + pay;
        DataStore1.SaveDataUser();
        HeroLocalView.UpdateState();
    }
}
