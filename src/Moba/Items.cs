/*
 * Asset types created from the Create menu that group neck, ring and per-hero weapon settings.
 * DataWeapons links an idHero to one WeaponsSetting asset, and the item arrays reuse the NeckDB,
 * RingDB and WeaponItem classes.
 */
using UnityEngine;

namespace Moba
{
    [CreateAssetMenu(fileName = "ItemsSetting", menuName = "Coliseum/Moba/ItemsSetting", order = 2)]
    public class ItemsSetting : ScriptableObject
    {
        public NecksSetting necks;
        public RingsSetting rings;
        public DataWeapons[] weapons;
    }

    [System.Serializable]
    public class DataWeapons
    {
        public int idHero;
        public WeaponsSetting weapons;
    }

    [CreateAssetMenu(fileName = "NecksSetting", menuName = "Coliseum/Moba/NecksSetting", order = 2)]
    public class NecksSetting : ScriptableObject
    {
        public NeckDB.NeckItem[] necks;
    }

    [CreateAssetMenu(fileName = "RingsSetting", menuName = "Coliseum/Moba/RingsSetting", order = 2)]
    public class RingsSetting : ScriptableObject
    {
        public RingDB.RingsItem[] rings;
    }

    [CreateAssetMenu(fileName = "WeaponsSetting", menuName = "Coliseum/Moba/WeaponsSetting", order = 2)]
    public class WeaponsSetting : ScriptableObject
    {
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public WeaponItem[] weapons = new WeaponItem[0];
    }
}
