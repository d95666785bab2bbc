/*
 * Holds the player heroes, the ia heroes and a dictionary of both keyed by idHero. Init fills the
 * dictionary once; in the editor, AllHero rebuilds it on every read so edits show up.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroDB :IInit
{
    [Space(20)]
    public NeckDB neckDB;
    public RingDB ringDB;

    public List<HeroSetting> hero;
    public List<HeroSetting> ia;

    public Dictionary<int, HeroSetting> allHeroCache = new Dictionary<int, HeroSetting>();
    public override void Init()
    {
        CachingHero();
    }

    public Dictionary<int, HeroSetting> AllHero
    {
        get
        {
            if (Application.isPlaying)
            {
                return allHeroCache;
            }else
            {
                //editor
                CachingHero();
                return allHeroCache;
            }
        }
    }

    private void CachingHero()
    {
        // Player heroes are added first; an idHero repeated in either list makes Dictionary.Add
        // throw.
        allHeroCache.Clear();
        foreach (var item in hero)
        {
            allHeroCache.Add(item.idHero, item);
        }
        
        foreach (var item in ia)
        {
            allHeroCache.Add(item.idHero, item);
        }
    }

    public List<HeroSetting> GetAll() { 
        // Returns a new list, with player heroes before ia heroes.
        List<HeroSetting>  all = new List<HeroSetting>(hero);
        all.AddRange(ia);

        return all;
    }

    [System.Serializable]
    public class HeroSetting
    {
        public int idHero;
        public string heroName = string.Empty;

        public WeaponDB weaponDB;
        public SkillDB skillDB;

        public GameObject heroPrefab;

        public Sprite icono_0, icono_1, icono_2;
    }
}
