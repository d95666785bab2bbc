// The start-up object each scene holds first: AwakeInit, whose comps load or reset the saves
// (DataStore1MB, DataStore2MB) and cache the heroes (HeroDB), with their data from data/.
using DataGame;
using UnityEngine;

namespace Host.Scenes
{
    public static class StartUp
    {
        public static AwakeInit Create()
        {
            var go = new GameObject("AwakeInit");
            var awakeInit = go.AddComponent<AwakeInit>();
            var dataStore1 = Data.Load("DataStore1MB", go.AddComponent<DataStore1MB>());
            var dataStore2 = go.AddComponent<DataStore2MB>();
            var heroDB = Data.Load("HeroDB", go.AddComponent<HeroDB>());
            foreach (var hero in heroDB.GetAll())
            {
                hero.icono_0 = Build.Sprite(hero.heroName + " icono_0");
                hero.icono_1 = Build.Sprite(hero.heroName + " icono_1");
                hero.icono_2 = Build.Sprite(hero.heroName + " icono_2");
            }
            ItemDB.Create(heroDB);
            var skillDB = Data.Load("SkillDB", go.AddComponent<SkillDB>());
            foreach (var hero in heroDB.GetAll())
                hero.skillDB = skillDB;
            var statsDB = Data.Load("StatsDB", go.AddComponent<StatsDB>());
            statsDB.db = heroDB;
            dataStore1.heroDB = heroDB;
            dataStore1.statsDB = statsDB;
            awakeInit.comps = new IInit[] { dataStore1, dataStore2, heroDB };
            return awakeInit;
        }
    }
}
