/// <summary>
/// Inventory entry for a neck item. InitNeck stores the neck's table index and settings, shows its
/// icon and then runs the shared ItemsList setup. The name and description come from the neck
/// settings.
/// </summary>
public class NeckListItem : ItemsList
{
    public NeckDB.NeckItem neckSetting;
    public int index_neck;

    public void InitNeck(int index, ItemsListController listado, int index_neck, NeckDB.NeckItem neckSetting, StatsDB.HeroStatsSetting heroStatsSetting, bool equiped)
    {
        this.index_neck = index_neck;
        this.neckSetting = neckSetting;
        img.sprite = neckSetting.icon_1;
        Init(index, listado, heroStatsSetting, equiped);
    }

    public override string GetNameItem()
    {
        return neckSetting.name;
    }
    public override string GetDescriptionItem()
    {
        return neckSetting.description;
    }
}
