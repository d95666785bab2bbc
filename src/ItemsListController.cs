/*
 * Builds and manages the equipment list for the selected hero. ShowListItems rebuilds one entry
 * per purchased weapon of that hero and one per purchased ring and neck from the user's shared
 * lists. Each entry is marked equipped from the hero's saved status. A first click on an entry
 * selects it and previews its stats through HeroDescripcionController. A second click on the same
 * entry equips it, saves the user data, updates the preview model for weapons and refreshes every
 * equipped marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemsListController : TransitionUI
{

    public HeroMuestraController heroMuestra;

    public HeroDB db_hero;
    public StatsDB db_stats;


    public HeroDescripcionController heroDescripcionController;
    public HeroListController heroListController;

    public RectTransform contend;

    public WeaponListItem weaponListItem_prefab;
    public RingListItem ringListItem_prefab;
    public NeckListItem neckListItem_prefab;

    /// <summary>
    /// Every entry currently in the list, kept so RemoveAll and UpdateChanges can walk them.
    /// </summary>
    public List<ItemsList> list_icon;

    ItemsList item_selected;
    public Text button_text;

    public override void OnShow()
    {
        button_text.text = "Héroes";
    }

    /// <summary>
    /// The prefabs serve only as templates for Instantiate and stay hidden.
    /// </summary>
    void Start()
    {
        weaponListItem_prefab.gameObject.SetActive(false);
        ringListItem_prefab.gameObject.SetActive(false);
        neckListItem_prefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing for a hero the user does not own, and the previous list then stays in place.
    /// </summary>
    public void ShowListItems(int index_hero)
    {
        if (DataStore1.dataUser.HasHero(index_hero))
        {
            RemoveAll();

            DataHero dataHero = DataStore1.dataUser.GetDataHero(index_hero);

            DataWeaponHero dataWeaponHero = DataStore1.dataUser.GetWeaponPay(index_hero);
            WeaponItem[] w_hero = db_hero.AllHero[index_hero].weaponDB.weaponList;
            // Weapons come from this hero's purchases. The i passed on is the position within each
            // category, so each category restarts at 0.
            for (int i = 0; i < dataWeaponHero.weapon_pay.Count; i++)
            {
                int index_weapon = (int)dataWeaponHero.weapon_pay[i].index_weapon;
                bool equiped = index_weapon == dataHero.data_status.weaponEquip;
                CreateWeapon(i, index_weapon, w_hero[index_weapon], db_stats[index_hero], equiped);

            }

            RingDB.RingsItem[] r_hero = db_hero.ringDB.ringsList;

            // Rings and necks come from user-wide purchase lists and index the shared ring and
            // neck tables of heroDB.
            List<DataRing> ring_index_pay = DataStore1.dataUser.data_ring_pay;

            for (int i = 0; i < ring_index_pay.Count; i++)
            {
                int index_ring = ring_index_pay[i].index_ring;
                // Here a ring counts as equipped if it is in either ring slot.
                bool equiped = index_ring == dataHero.data_status.ring1Equip || index_ring == dataHero.data_status.ring2Equip;
                CreateRing(i, index_ring, r_hero[index_ring], db_stats[index_hero], equiped);
            }

            NeckDB.NeckItem[] n_hero = db_hero.neckDB.neckList;

            List<DataNeck> neck_pay = DataStore1.dataUser.data_neck_pay;

            for (int i = 0; i < neck_pay.Count; i++)
            {
                int index_neck = neck_pay[i].index_neck;

                bool equiped = index_neck == dataHero.data_status.neckEquip;

                CreateNeck(i, index_neck, n_hero[index_neck], db_stats[index_hero], equiped);
            }
        }
               

    }


    public void CreateWeapon(int i, int index_weapon, WeaponItem weapon_db, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        WeaponListItem item = Instantiate(weaponListItem_prefab, contend);
        item.InitWeapon(i, this, index_weapon, weapon_db, heroStatsSetting, equiped);
        list_icon.Add(item);
    }

    public void CreateRing(int i, int index_ring, RingDB.RingsItem ring_db, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        RingListItem item = Instantiate(ringListItem_prefab, contend);
        item.InitRings(i, this, index_ring, ring_db, heroStatsSetting, equiped);
        list_icon.Add(item);
    }

    public void CreateNeck(int i,int index_neck, NeckDB.NeckItem weapon_db, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        NeckListItem item = Instantiate(neckListItem_prefab, contend);
        item.InitNeck(i,this, index_neck, weapon_db, heroStatsSetting,equiped);
        list_icon.Add(item);
    }

    public void RemoveAll()
    {
        for (int i = 0; i < list_icon.Count; i++)
        {
            Destroy(list_icon[i].gameObject);
        }
        list_icon.Clear();
    }

    /// <summary>
    /// Switching to another entry unselects the previous one. A second click on the entry that is
    /// already selected equips it instead of previewing again.
    /// </summary>
    public void SelectListItem(ItemsList item)
    {
        if (item != item_selected)
        {
            if (item_selected)
            {
                item_selected.Select(false);
            }
            item_selected = item;
        }
        if (item.selected)
        {
            EquiparItem(item);
        }
        else if (!item.selected)
        {
            item.Select(true);
            SelectItem(item);    
        }
    }

    public void SelectItem(ItemsList item)
    {

        DataHero dataHero = DataStore1.dataUser.GetDataHero(item.heroStatsSetting.ds.index_hero);
        // Works on a clone so the preview never changes the saved status.
        DataStatus dataStatus = dataHero.data_status.Clone<DataStatus>();



        if (item is WeaponListItem)
        {
            var tr = item as WeaponListItem;
            dataStatus.weaponEquip = (uint)tr.index_weapon;
        }
        else if (item is RingListItem)
        {
            var tr = item as RingListItem;
            // A right-hand ring previews in ring slot 1, any other ring in slot 2.
            if (tr.ringSetting.ringRight)
                dataStatus.ring1Equip = tr.index_ring;
            else
                dataStatus.ring2Equip = tr.index_ring;
        }
        else if (item is NeckListItem)
        {
            var tr = item as NeckListItem;
            dataStatus.neckEquip = tr.index_neck;
        }
        heroDescripcionController.ShowStatsItemSelectGrafig(dataStatus);
        heroDescripcionController.ShowDescription(item.GetNameItem(), item.GetDescriptionItem());
    }

    public void EquiparItem(ItemsList item)
    {
        // Equipping needs a hero chosen in the hero list, and nothing happens without one.
        if (heroListController.item_selected)
        {
            DataHero dataHero = DataStore1.dataUser.GetDataHero(heroListController.item_selected.index_hero);

            if (item is WeaponListItem)
            {
                var tr = item as WeaponListItem;
                dataHero.equiparWeapon((uint)tr.index_weapon);
                // Only weapons change the preview model. Rings and necks affect stats alone.
                heroMuestra.hero_select.ReEquipWeapon(tr.index_weapon, tr.weaponSetting);
                Debug.Log("Weapon Equip " + dataHero.data_status.weaponEquip);
            }
            else if (item is RingListItem)
            {
                var tr = item as RingListItem;
                if (tr.ringSetting.ringRight)
                {
                    dataHero.equiparRing1(tr.index_ring);
                    Debug.Log("Ring Equip (Right)" + dataHero.data_status.weaponEquip);
                }
                else
                {
                    dataHero.equiparRing2(tr.index_ring);
                    Debug.Log("Ring Equip (Left)" + dataHero.data_status.weaponEquip);
                }
            }
            else if (item is NeckListItem)
            {
                var tr = item as NeckListItem;
                dataHero.equiparNeck(tr.index_neck);
                Debug.Log("Weapon Neck " + dataHero.data_status.weaponEquip);
            }
            // Each equip is persisted at once, and the markers are then recomputed from the saved
            // data.
            DataStore1.SaveDataUser();
            UpdateChanges();
        }
    }

    public void UpdateChanges()
    {
        DataHero dataHero = DataStore1.dataUser.GetDataHero(heroListController.item_selected.index_hero);

        for (int i = 0; i < list_icon.Count; i++)
        {
            if (list_icon[i] is WeaponListItem)
            {
                WeaponListItem item = list_icon[i] as WeaponListItem;
                bool equiped = item.index_weapon == dataHero.data_status.weaponEquip;
                list_icon[i].UpdateState(equiped);
            }
            else if (list_icon[i] is RingListItem)
            {
                RingListItem item = list_icon[i] as RingListItem;
                bool equiped = false;
                // A ring counts as equipped only when it is in the slot for its hand: ring1 for
                // right-hand rings, ring2 for the others.
                if (item.ringSetting.ringRight)
                {
                    equiped = item.index_ring == dataHero.data_status.ring1Equip;
                }
                else
                {
                    equiped = item.index_ring == dataHero.data_status.ring2Equip;
                }

                list_icon[i].UpdateState(equiped);
            }
            else if (list_icon[i] is NeckListItem)
            {
                NeckListItem item = list_icon[i] as NeckListItem;
                bool equiped = item.index_neck == dataHero.data_status.neckEquip;
                list_icon[i].UpdateState(equiped);
            }
        }
    }
}
