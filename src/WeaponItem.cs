/*
 * Weapon entry whose price is written through the write-only setPrice, as the loaders do, and read
 * through Price. SellPrice is a third of the price by integer division, so 100 sells for 33.
 * TypeToName gives the display name for a weapon type and an empty string for types not listed.
 */
using UnityEngine;

[System.Serializable]
public class WeaponItem : ItemDataStats
{
    [SerializeField]
    private int price;

    public Sprite icon_1;
    public GameObject weaponPrefab;

    public WeaponType type;

    [Range(1, 100)]
    public int level = 1;

    public int setPrice
    {
        set { price = value; }
    }

    public int Price()
    {
        return price;
    }

    public int SellPrice()
    {
        return price / 3;
    }

    public string TypeToName()
    {
        switch (type)
        {
            case WeaponType.GreatSword:
                return "Dryaris";
            case WeaponType.DualSword:
                return "Selania";

            case WeaponType.MagicShield:
                return "Amothek";
            case WeaponType.HeavyGunner:
                return "A-n14";
            case WeaponType.Axe:
                return "Gladius";

            case WeaponType.Bow:
                return "Kila";
            case WeaponType.Book:
                return "Markus";
            case WeaponType.Spear:
                return "Fenryr";
            case WeaponType.Staff:
                return "Irianys";
        }

        return string.Empty;
    }
}
