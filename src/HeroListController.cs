/*
 * Builds and drives the hero selection list: one clickable HeroListItem per hero in db_hero, each
 * paired with a hidden preview model created through heroMuestraController, and keeps lock state
 * in step with DataStore1.dataUser. init must run before anything selects an item, because it
 * fills list_icon and then selects and scrolls to the user's current hero. Choosing an item not
 * already marked selected equips it and points the preview, stats, description, skills and weapon
 * panels at it. Buying deducts coins, stores the new hero with its listed weapons, saves and then
 * equips. Each change to user data is saved at once and followed by UpdateChanges so every icon
 * re-reads its locked tint.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
public class HeroListController : TransitionUI
{
    public HeroDB db_hero;
    public StatsDB db_stats;
    public HeroLocalView heroLocalView;
    public HeroSelectController heroSelectController;
    public ItemsListController armasListController;
    public HeroMuestraController heroMuestraController;
    public HeroDescripcionController heroDescripcionController;
    public HeroHabilidadController heroHabilidadController;
    public RectTransform contend;
    public HeroListItem icon_prefab;
    /// <summary>
    /// Keyed by hero id and filled by CreateIcon; a repeated id in db_hero.hero would throw on Add.
    /// </summary>
    public Dictionary<int, HeroListItem> list_icon;
    public HeroListItem item_selected;
    public Button button_inventario;
    public Button button_habilidades;
    public Text text_inventario;
    public GameObject button_talento;
    public GameObject comp_bloqueado;
    public Text text_price;
    public RecursoInsuficiente recursoInsuficiente;
    public ScrollTool scrollTool;

    private void Awake()
    {
        // Allocated here so CreateIcon has a dictionary to add to once init runs.
        list_icon = new Dictionary<int, HeroListItem>();
    }

    /// <summary>
    /// Runs each time TransitionUI.Show makes the panel visible; it resets the toggle label and
    /// re-applies the current selection so the side panels read the current data again.
    /// </summary>
    public override void OnShow()
    {
        text_inventario.text = "Inventario";
        if (item_selected)
        { 
            UpdateStateSelectItem(item_selected);
        }
    }

    public void init()
    {
        // Hides the template so only instantiated copies are visible; each copy is activated in
        // HeroListItem.Init.
        icon_prefab.gameObject.SetActive(false);
        GenerateListHero();
    }

    public void GenerateListHero()
    {
        for (int i = 0; i < db_hero.hero.Count; i++)
        {
            CreateIcon(db_hero.hero[i].idHero);
        }

        // The user's current hero id must be one of the keys just created, otherwise the lookup
        // throws.
        SelectListItem(list_icon[DataStore1.dataUser.GetHeroSelect().index_hero]);
        // Runs as a coroutine because AutoFocus waits until the grid has a laid-out height.
        StartCoroutine(scrollTool.AutoFocus(list_icon[DataStore1.dataUser.GetHeroSelect().index_hero].gameObject));
    }

    public void CreateIcon(int idHero)
    {
        bool hero_pay = DataStore1.dataUser.HasHero(idHero);
        bool hero_equip = DataStore1.dataUser.IsHeroEquip(idHero);
        HeroListItem icon = Instantiate(icon_prefab, contend);

        // For an owned hero, ds is replaced by a clone of the saved status so the icon shows that
        // hero's stats; unowned heroes keep the database values.
        StatsDB.HeroStatsSetting stats = db_stats[idHero];

        if (hero_pay)
        {
            stats.ds = Auxiliar.Clone(DataStore1.dataUser.GetDataHero(idHero).data_status);
        }

        icon.Init(idHero, this, db_hero.AllHero[idHero], stats,hero_pay, hero_equip);

        list_icon.Add(idHero, icon);

        // Creates the preview model for the same id with its weapon and idle 0; it stays hidden
        // until SelectHero shows it.
        heroMuestraController.Generate(idHero,true,0);
    }

    /// <summary>
    /// Only the locked tint changes, since HeroListItem.UpdateState ignores the equip flag.
    /// </summary>
    public void UpdateChanges()
    {
        foreach(var item in list_icon)
        {
            bool hero_pay = DataStore1.dataUser.HasHero(item.Value.index_hero);
            bool hero_equip = DataStore1.dataUser.IsHeroEquip(item.Value.index_hero);
            item.Value.UpdateState(hero_pay, hero_equip);
        }
    }

    /// <summary>
    /// The selected test makes a click on the item already shown do nothing. Example: with A shown,
    /// clicking B clears A's frame, stores B, finds B.selected false, equips B and calls
    /// UpdateStateSelectItem(B), which sets B.selected to true.
    /// </summary>
    public void SelectListItem(HeroListItem item)
    {
        if (item != item_selected)
        {
            if (item_selected)
            {
                item_selected.Select(false);
            }
            item_selected = item;
        }

        if (item.selected == false)
        {
            EquiparHeroe();
            UpdateStateSelectItem(item);
        }
    }

    public void EquiparHeroe()
    {
        // Skips writing and saving when the selected hero is already the equipped one.
        if (DataStore1.dataUser.IsHeroEquip(item_selected.index_hero) == false)
        {
            EquiparHero(item_selected.index_hero);
        }
    }

    /// <summary>
    /// A locked hero switches the skills view back to the description, hides the talent button and
    /// shows the locked block with the price; an unlocked hero gets the reverse.
    /// </summary>
    public void UpdateStateSelectItem(HeroListItem item)
    {
        bool is_unlock = DataStore1.dataUser.HasHero(item.index_hero);

        if (is_unlock == false)
        {
            if (heroSelectController.IsShowHabilidades())
            {
                heroSelectController.ShowDescripcion(false);                            
            }
            button_talento.SetActive(false);
            comp_bloqueado.SetActive(true);
            text_price.text = item.heroStatsSetting.price_hero + "";
        }
        else
        {
            button_talento.SetActive(true);
            comp_bloqueado.SetActive(false);
        }
        // The chained assignment enables or disables both buttons together from the unlock state.
        button_habilidades.interactable = button_inventario.interactable = is_unlock;

        item.Select(true);
        heroMuestraController.SelectHero(item.index_hero);
        heroDescripcionController.ShowStatsHeroGrafig(item.heroStatsSetting);
        heroDescripcionController.ShowDescriptionHero(item.heroStatsSetting);
        heroHabilidadController.SelectHero(item);
        armasListController.ShowListItems(item.index_hero);
    }

    /// <summary>
    /// The views are refreshed after the data change so they read the new equipped hero.
    /// </summary>
    public void EquiparHero(int index_hero)
    {
        DataStore1.dataUser.EquiparHero(index_hero);
        DataStore1.SaveDataUser();
        heroLocalView._updateState();
        UpdateChanges();
    }

    public void ComprarHeroSelect()
    {
        // Equal coins are enough. Example: 500 coins and a price of 500 leave 0 and the purchase
        // goes ahead.
        if (DataStore1.dataUser.recursos.monedas >= item_selected.heroStatsSetting.price_hero)
        {
            DataStore1.dataUser.recursos.monedas -= item_selected.heroStatsSetting.price_hero;
            DataStore1.SaveDataUser();
            // Coins are deducted and saved before ComprarHero, which saves again; the hero is
            // equipped only after it has been stored.
            ComprarHero(item_selected.index_hero);
            EquiparHeroe();
        }
        else
        {
            recursoInsuficiente.Mostrar();
        }
    }

    public void ComprarHero(int index_hero)
    {
        DataHero hero = db_stats[index_hero].GenerateDataHero();
        hero.index_hero = index_hero;

        // Each weapon listed with the hero that the user lacks is copied into the user's per-hero
        // weapon list; that entry is created on first need so GetWeaponPay returns it when adding.
        List<DataWeapon> list_weapon_pay = db_stats[index_hero].data_weapon_pay;

        for (int i = 0; i < list_weapon_pay.Count; i++)
        {
            if (DataStore1.dataUser.HasWeapon(index_hero, list_weapon_pay[i].index_weapon) == false)
            {
                if (DataStore1.dataUser.GetWeaponPay(index_hero) == null)
                {
                    DataStore1.dataUser.data_weapon_pay.Add(new DataWeaponHero()
                    {
                        name_hero = db_hero.AllHero[index_hero].heroName,
                        index_hero = index_hero,
                        weapon_pay = new List<DataWeapon>()
                    });
                }

                DataStore1.dataUser.GetWeaponPay(index_hero).weapon_pay.Add(new DataWeapon() { name = list_weapon_pay[i].name, index_weapon = list_weapon_pay[i].index_weapon });
            }
        }
        // Stores the hero after its weapons, saves, then refreshes the selected panels and all
        // icons.
        DataStore1.dataUser.ComprarHero(hero);
        DataStore1.SaveDataUser();
        UpdateStateSelectItem(item_selected);
        UpdateChanges();
        comp_bloqueado.SetActive(false);
    }
}
