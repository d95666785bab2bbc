/*
 * Copies prices from a reference WeaponDB into the same-index weapons of the WeaponDB on this
 * GameObject.
 */
using UnityEngine;

public class AutoSetWeaponsPrice : MonoBehaviour
{
    public WeaponDB referenceWeapondDB;

    public void CopyToNewDB()
    {
        for (int i = 0; i < referenceWeapondDB.weaponList.Length; i++)
        {
            GetComponent<WeaponDB>().weaponList[i].setPrice = referenceWeapondDB.weaponList[i].Price();
        }
    }
}
