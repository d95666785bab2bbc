/*
 * Holds each hero's starting setup and the rings and necklaces offered for sale, all pointing into
 * HeroDB by index. The indexer finds the setup whose ds.index_hero matches. UpdateManual copies
 * display names from HeroDB, the ring list and the necklace list onto these entries, and writes a
 * marker text where an index is out of range.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatsDB : MonoBehaviour
{
    public HeroDB db;

    [SerializeField]
    [Header("Hero for init")]
    private HeroStatsSetting[] stats_setting;

    /// <summary>
    /// When nothing matches, FirstOrDefault on a struct returns a default value with null fields.
    /// The result is a copy, so changing it leaves the array unchanged.
    /// </summary>
    public HeroStatsSetting this[int idHero]
    {
        get {
            return stats_setting.FirstOrDefault(s => s.ds.index_hero == idHero);
        }
    }

    [Header("Weapon for init")]
    public List<DataRing> data_ring_pay;
    public List<DataNeck> data_neck_pay;

    public void UpdateManual()
    {
        for (int i = 0; i < stats_setting.Length; i++)
        {
            // Because the settings are structs, assigning through stats_setting[i] changes the
            // array element in place. In the editor, each AllHero read rebuilds the HeroDB cache.
            if (stats_setting[i].ds.index_hero >= 0 && stats_setting[i].ds.index_hero < db.AllHero.Count)
            {
                stats_setting[i].name = db.AllHero[stats_setting[i].ds.index_hero].heroName;

                for (int j = 0; j < stats_setting[i].data_weapon_pay.Count; j++)
                {
                    int idWeapon = stats_setting[i].data_weapon_pay[j].index_weapon;
                    var weapons = db.AllHero[stats_setting[i].ds.index_hero].weaponDB.weaponList;

                    if (idWeapon >= 0 && idWeapon < weapons.Length)
                    {
                        stats_setting[i].data_weapon_pay[j].name = weapons[idWeapon].name;
                    }
                    else { stats_setting[i].data_weapon_pay[j].name = "!!!WEAPON NO DEFINE !!!"; }
                }
            }
            else { stats_setting[i].name = "!!!HEROE NO DEFINE !!!"; }
        }

        for (int i = 0; i < data_ring_pay.Count; i++)
        {
            if (data_ring_pay[i].index_ring >= 0 && data_ring_pay[i].index_ring < db.ringDB.ringsList.Length)
            {
                data_ring_pay[i].name = db.ringDB.ringsList[data_ring_pay[i].index_ring].name;
            }
            else { data_ring_pay[i].name = "!!! RING NO DEFINE !!!"; }
        }

        for (int i = 0; i < data_neck_pay.Count; i++)
        {
            if (data_neck_pay[i].index_neck >= 0 && data_neck_pay[i].index_neck < db.neckDB.neckList.Length)
            {
                data_neck_pay[i].name = db.neckDB.neckList[data_neck_pay[i].index_neck].name;
            }
            else { data_neck_pay[i].name = "!!! NECK NO DEFINE !!!"; }
        }
    }

    [System.Serializable]
    public struct HeroStatsSetting
    {
        public string name;
        public int price_hero;
        public DataStatus ds;
        public List<DataWeapon> data_weapon_pay;

        [Header("Skill slot")]
        public int idSkillButton_0, idSkillButton_1, idSkillButton_2;

        [TextArea(2, 30)]
        public string description;

        /// <summary>
        /// Builds a new DataHero from this setup, passing ds through Auxiliar.Clone and starting
        /// with a new DataTree and DataTraining.
        /// </summary>
        public DataHero GenerateDataHero()
        {
            return new DataHero()
            {
                name_hero = name,
                data_status = Auxiliar.Clone(ds),
                idSkillButton_0 = idSkillButton_0,
                idSkillButton_1 = idSkillButton_1,
                idSkillButton_2 = idSkillButton_2,
                tree = new DataTree(),
                training = new DataTraining()
            };
        }
    }
}
