/*
 * Detail panel of the item shop. Select fills name, slot type, level, purchase price and 3D
 * preview for the chosen offer, and hands the offer to PropiedadesItem for its stats. The buy
 * button is enabled from TiendaItems.HasMoneyForPay, checked again on every show, and its click
 * forwards to TiendaItems.ComprarItemSelect.
 */
using UnityEngine;
using caltaVia.UI;
using UnityEngine.UI;

public class TiendaDescripcionItems : TransitionUI
{
    public HeroDB db_hero;
    public PropiedadesItem propiedadesItem;
    public TiendaItems tiendaItems;
    public CameraPreviewController previewController;

    public Text cost;
    public Text typeWeapon;
    public Text level;
    public Text t_name;
    public Button b_comprar;

    void Start()
    {
        Clear();
    }

    public void Clear()
    {
        propiedadesItem.Clear();
        previewController.Clear();
        cost.text = string.Empty;
        typeWeapon.text = string.Empty;
        t_name.text = string.Empty;
        level.text = string.Empty;
        // Nothing is selected after Clear, so buying stays off until Select runs.
        b_comprar.interactable = false;
    }

    public void Select(ElementItems element)
    {
        propiedadesItem.SetItem(element.itemItem);
        ItemItem item = element.itemItem;
        typeWeapon.text = string.Empty;
        level.text = string.Empty;
        // HasMoneyForPay is called without the offer, so the button state depends on TiendaItems
        // alone.
        b_comprar.interactable = tiendaItems.HasMoneyForPay();
        switch (item.type)
        {
           
            case TypeItem.Ring:
                DataOfertaItem data = item.dataItem;
                RingDB.RingsItem item2 = db_hero.ringDB.ringsList[data.index_item];
                // Purchase prices come from Price with a fixed currency suffix, while the
                // inventory panel uses SellPrice with a configurable suffix.
                cost.text = item2.Price()+ " kiu";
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
                DataOfertaItem data1 = item.dataItem;
                NeckDB.NeckItem item1 = db_hero.neckDB.neckList[data1.index_item];
                cost.text = item1.Price() + " kiu";
                t_name.text = item1.name;
                typeWeapon.text = "Amuleto";
                previewController.SetItem(item1.icon_3d);
                level.text = "n.a. " + item1.level;
                break;
            case TypeItem.Weapon:
                // Weapon offers name their hero in DataOfertaWeapon, which picks that hero's
                // weapon list before index_item.
                DataOfertaWeapon data2 = item.dataItem as DataOfertaWeapon;
                WeaponItem item3 = db_hero.AllHero[data2.index_hero].weaponDB.weaponList[data2.index_item];
                cost.text = item3.Price() + " kiu";
                t_name.text = item3.name;
                typeWeapon.text = item3.TypeToName();
                previewController.SetItem(item3.weaponPrefab);
                level.text = "n.a. " + item3.level;
                break;
        }
    }

    public void Init(bool show)
    {
        InitTransition(show);
        previewController.InitTransition(show);
    }
    public override void OnShow()
    {
        base.OnShow();
        previewController.Show();
        // The button state is recomputed on each show, so a change in money while the panel was
        // hidden is reflected when it opens.
        b_comprar.interactable = tiendaItems.HasMoneyForPay();
    }

    public override void OnHide()
    {
        base.OnHide();
        previewController.Hide();
    }

    public void Comprar()
    {
        tiendaItems.ComprarItemSelect();
    }

    
}
