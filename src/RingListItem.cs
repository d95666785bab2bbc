/*
 * Inventory entry for a ring. InitRings stores the ring's table index and settings, shows its icon
 * and then runs the shared ItemsList setup. The name and description come from the ring settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingListItem : ItemsList
{
    /// <summary>
    /// ringRight decides which ring slot ItemsListController previews and equips this ring into.
    /// </summary>
    public RingDB.RingsItem ringSetting;
    public int index_ring;

    public void InitRings(int index, ItemsListController listado, int index_ring, RingDB.RingsItem ringSetting, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        this.index_ring = index_ring;
        this.ringSetting = ringSetting;
        img.sprite = ringSetting.icon_1;
        Init(index, listado, heroStatsSetting, equiped);
    }

    public override string GetNameItem()
    {
        return ringSetting.name;
    }
    public override string GetDescriptionItem()
    {
        return ringSetting.description;
    }
}
