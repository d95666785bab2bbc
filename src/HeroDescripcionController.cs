/*
 * Fills the hero detail panel with a six-axis stat graph, the name and description texts, and the
 * label of a toggle button. Each graph value is a base stat plus an equipment bonus.
 * CalcularPlusHero builds that bonus by adding the weapon, two rings and the neck into a six-slot
 * array whose order matches the graph axes. ShowStatsHeroGrafig charts a hero with its current
 * gear, ShowStatsItemSelectGrafig charts a candidate status, and SelectItem charts raw stats with
 * no bonus. The button label follows the inherited show flag that OnShow and OnHide also drive.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroDescripcionController : TransitionUI
{
    public HeroDB heroDB;
    public StatsDB statsDB;

    public InventarioGrafico_Centro inventarioGrafic;

    public CompDescription t_description;

    public Text name_hero;
    public Text button_text;

    /// <summary>
    /// While the panel is shown the button offers the skills view. When it is hidden, OnHide copies
    /// the current hero name back onto the button.
    /// </summary>
    public override void OnShow()
    {
        button_text.text = "Habilidades";
    }

    public override void OnHide()
    {
        button_text.text = name_hero.text;
    }

    public void ShowStatsHeroGrafig(StatsDB.HeroStatsSetting heroStats)
    {

        // Base stats always come from heroStats. Ownership only decides which equipment set
        // supplies the bonus.
        DataStatus ds = heroStats.ds;

        short index_hero = heroStats.ds.index_hero;

        bool hashero = DataStore1.dataUser.HasHero(index_hero);

        float[] plus = new float[6];

        WeaponItem[] w = heroDB.AllHero[index_hero].weaponDB.weaponList;

        if (hashero)
        {
            // Owned hero: the bonus uses the equipment saved in the user's data.
            DataStatus dataHero = DataStore1.dataUser.GetDataHero(index_hero).data_status;
            plus = CalcularPlusHero(w[dataHero.weaponEquip],
                                    dataHero.ring1Equip,
                                    dataHero.ring2Equip,
                                    dataHero.neckEquip);
        }

        else
        {
            // Hero not owned: the bonus uses the equipment listed in this hero's default stats
            // entry.
            DataStatus dataHero = statsDB[index_hero].ds;
            plus = CalcularPlusHero(w[dataHero.weaponEquip],
                                    dataHero.ring1Equip,
                                    dataHero.ring2Equip,
                                    dataHero.neckEquip);
        }


        // The order must match the plus slots: 0 hit points, 1 magic attack, 2 magic defense, 3
        // energy, 4 physical defense, 5 physical attack.
        float[] points =
        {
            ds.hitPoint + plus[0],
            ds.magAtk + plus[1],
            ds.magDef + plus[2],
            ds.energyPoint+ plus[3],
            ds.phyDef+ plus[4],
            ds.phyAtk+ plus[5]
        };

        inventarioGrafic.SetNewValues(points);

        // Sets the same label that OnShow or OnHide would set, so a stats refresh keeps the button
        // consistent with the panel's current state.
        if (!show)
        {
            button_text.text = heroStats.name;
        }
        else
        {
            button_text.text = "Habilidades";
        }
    }


    /// <summary>
    /// ItemsListController passes a cloned status with a candidate item swapped in, so the graph
    /// previews the result before anything is equipped.
    /// </summary>
    public void ShowStatsItemSelectGrafig(DataStatus heroStats)
    {
        float[] plus = new float[6];

        WeaponItem[] w = heroDB.AllHero[heroStats.index_hero].weaponDB.weaponList;
        plus = CalcularPlusHero(w[heroStats.weaponEquip],
                                heroStats.ring1Equip,
                                heroStats.ring2Equip,
                                heroStats.neckEquip);

        float[] points =
        {
            heroStats.hitPoint + plus[0],
            heroStats.magAtk + plus[1],
            heroStats.magDef + plus[2],
            heroStats.energyPoint+ plus[3],
            heroStats.phyDef+ plus[4],
            heroStats.phyAtk+ plus[5]
        };

        inventarioGrafic.SetNewValues(points);
    }

    public void ShowDescriptionHero(StatsDB.HeroStatsSetting heroStats)
    {
        name_hero.text = heroStats.name;
        t_description.SetDescripcion(heroStats.description);
    }

    public void ShowDescription(string name, string descriptiocn)
    {
        name_hero.text = name;
        t_description.SetDescripcion(descriptiocn);
    }



    public void SelectItem(ItemsList item_selected)
    {
        // Raw stats only, with no equipment bonus added.
        float[] points =
        {
            item_selected.heroStatsSetting.ds.hitPoint,
            item_selected.heroStatsSetting.ds.magAtk,
            item_selected.heroStatsSetting.ds.magDef,
            item_selected.heroStatsSetting.ds.energyPoint,
            item_selected.heroStatsSetting.ds.phyDef,
            item_selected.heroStatsSetting.ds.phyAtk
        };

        name_hero.text = item_selected.heroStatsSetting.name;

        inventarioGrafic.SetNewValues(points);
        t_description.SetDescripcion(item_selected.heroStatsSetting.description);
    }

    /// <summary>
    /// The weapon always counts, and a ring or neck index of -1 means that slot is empty and is
    /// skipped. Slots 0 and 3 stay zero because equipment adds only attack and defense. Example:
    /// weapon phyAtk 10 plus ring1 phyAtk 3, with no ring2 or neck, gives plus[5] = 13.
    /// </summary>
    public float[] CalcularPlusHero(WeaponItem weapon_hero, int ring1_index, int ring2_index, int neck_index)
    {
        float[] plus = new float[6];
        plus[5] += weapon_hero.phyAtk;
        plus[1] += weapon_hero.magAtk; ;
        plus[4] += weapon_hero.phyDef;
        plus[2] += weapon_hero.magDef;

        if (ring1_index != -1)
        {
            RingDB.RingsItem ring = heroDB.ringDB.ringsList[(int)ring1_index];
            plus[5] += ring.phyAtk;
            plus[1] += ring.magAtk; ;
            plus[4] += ring.phyDef;
            plus[2] += ring.magDef;
        }


        if (ring2_index != -1)
        {
            RingDB.RingsItem ring = heroDB.ringDB.ringsList[(int)ring2_index];
            plus[5] += ring.phyAtk;
            plus[1] += ring.magAtk; ;
            plus[4] += ring.phyDef;
            plus[2] += ring.magDef;

        }


        if (neck_index != -1)
        {
            NeckDB.NeckItem neck = heroDB.neckDB.neckList[(int)neck_index];
            plus[5] += neck.phyAtk;
            plus[1] += neck.magAtk; ;
            plus[4] += neck.phyDef;
            plus[2] += neck.magDef;
        }

        return plus;
    }
}
