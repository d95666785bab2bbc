/*
 * Clears the description of every weapon in the assigned WeaponDB when RemoveDescritpion is
 * called.
 */
using UnityEngine;

public class RemoveDBDescriptions : MonoBehaviour
{
    public WeaponDB weaponDB;

    public void RemoveDescritpion()
    {
        for(int i = 0; i<weaponDB.weaponList.Length;i++)
        {
            weaponDB.weaponList[i].description = string.Empty;
        }
    }

}
