/*
 * Component holding a weapon list, filled by AutoWeaponDbFill and read through each hero's
 * weaponDB.
 */
using UnityEngine;

public class WeaponDB : MonoBehaviour
{
    public int CountRealWeapons = 40;
    public WeaponItem[] weaponList = new WeaponItem[0];
}
