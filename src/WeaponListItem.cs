/*
 * Inventory entry for a weapon. InitWeapon stores the weapon's index in the hero's weapon list and
 * its settings, shows its icon and then runs the shared ItemsList setup. The name and description
 * come from the weapon settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponListItem : ItemsList {

    /// <summary>
    /// ItemsListController hands these settings to the preview model when the weapon is equipped.
    /// </summary>
    public WeaponItem weaponSetting;
    public int index_weapon;


    public void InitWeapon(int index, ItemsListController listado,  int index_weapon, WeaponItem weaponSetting, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        this.index_weapon = index_weapon;
        this.weaponSetting = weaponSetting;
        img.sprite = weaponSetting.icon_1;
        

        Init(index, listado, heroStatsSetting, equiped);
    }

    public override string GetNameItem()
    {
        return weaponSetting.name;
    }
    public override string GetDescriptionItem()
    {
        return weaponSetting.description;
    }
}
