/*
 * Detail panel of the inventory shop. Select fills name, slot type, level, sell price and 3D
 * preview for the chosen tile, reading the same ring, necklace or weapon entries TiendaInventario
 * uses to pay, and passes the item to PropiedadesInventario for its stats. The sell button only
 * forwards to TiendaInventario.VenderItemSelect, and the preview follows the panel's show and hide
 * transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using caltaVia.UI;

public class TiendaDescripcionInventario : TransitionUI
{
    public HeroDB db_hero;
    public PropiedadesInventario propiedadesInventario;
    public TiendaInventario tiendaInventario;
    public CameraPreviewController previewController;

    public Text cost;
    public Text typeWeapon;
    public Text level;
    public Text t_name;
    public Button b_vender;
    public string nameMoneda;

    void Start()
    {
        Clear();
    }

    public void Clear()
    {
        propiedadesInventario.Clear();
        previewController.Clear();
        // Selling stays off until a tile is selected.
        b_vender.interactable = false;
        cost.text = string.Empty;
        typeWeapon.text = string.Empty;
        level.text = string.Empty;
        t_name.text = string.Empty;
    }

    public void Select(ElementInventory element)
    {
        // Equipped items cannot be sold, so the button is enabled only when the tile's is_equip is
        // false.
        b_vender.interactable = !element.is_equip;
        propiedadesInventario.SetItem(element.inventoryItem);
        InventoryItem item = element.inventoryItem;
        // Type and level are blanked first, so an item type the switch does not handle shows
        // neither.
        typeWeapon.text = string.Empty;
        level.text = string.Empty;
        switch (item.type)
        {

            
            case TypeItem.Ring:
                DataRing data = item.dataItem as DataRing;
                RingDB.RingsItem item2 = db_hero.ringDB.ringsList[data.index_ring];
                // The shown price comes from SellPrice, the same value Cobrar credits when the
                // item is sold.
                cost.text = item2.SellPrice() + " " + nameMoneda;
                t_name.text = item2.name;
                if (item2.ringRight)
                {
                    typeWeapon.text = "Anillo derecho";
                }
                else
                {
                    typeWeapon.text = "Anillo izquierdo";
                }
                previewController.SetItem(item2.icon_3d);
                level.text = "n.a. " + item2.level;
                break;
            case TypeItem.Neck:
                DataNeck data1 = item.dataItem as DataNeck;
                NeckDB.NeckItem item1 = db_hero.neckDB.neckList[data1.index_neck];
                cost.text = item1.SellPrice() + " " + nameMoneda;
                t_name.text = item1.name;
                typeWeapon.text = "Amuleto";
                previewController.SetItem(item1.icon_3d);
                level.text = "n.a. " + item1.level;
                break;
            case TypeItem.Weapon:
                // The weapon's hero index picks that hero's weapon list before the weapon index
                // picks the entry.
                int index = (item as InventoryItemWeapon).index_hero;
                DataWeapon data2 = item.dataItem as DataWeapon;
                WeaponItem item3 = db_hero.AllHero[index].weaponDB.weaponList[data2.index_weapon];
                cost.text = item3.SellPrice() + " " + nameMoneda;
                typeWeapon.text = item3.TypeToName();
                t_name.text = item3.name;
                previewController.SetItem(item3.weaponPrefab);
                level.text = "n.a. " + item3.level;
                break;
        }
    }

    /// <summary>
    /// Starts the panel's and the preview's transitions together so they show or hide as one.
    /// </summary>
    public void Init(bool show)
    {
        InitTransition(show);
        previewController.InitTransition(show);
    }
    public override void OnShow()
    {
        base.OnShow();
        previewController.Show();

    }

    public override void OnHide()
    {
        base.OnHide();
        previewController.Hide();
    }

    public void Vender()
    {
        tiendaInventario.VenderItemSelect();
    }

    
}
