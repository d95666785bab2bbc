// The item databases that HeroDB points at, as the HeroDB asset holds them: a WeaponDB per hero
// (data/WeaponDB.json, one entry "WeaponDB <idHero>" each), the RingDB (data/RingDB.json) and the
// NeckDB (data/NeckDB.json). Each item gets a placeholder icon "<name> icono" (weapons: "<heroName> <name> icono") and a 3D model: a
// prefab named after the item whose child "<name>" is a cube, so a previewed body shows its item.
// Use: ItemDB.Create(heroDB) (StartUp.Create calls it for every scene); then heroDB.ringDB,
// heroDB.neckDB and heroDB.AllHero[idHero].weaponDB hold the items.
using UnityEngine;

namespace Host.Scenes
{
    public static class ItemDB
    {
        public static void Create(HeroDB heroDB)
        {
            var root = heroDB.transform;
            var models = Build.Child("Modelos", root);
            models.SetActive(false);
            foreach (var hero in heroDB.GetAll())
                hero.weaponDB = Build.Object<WeaponDB>("WeaponDB " + hero.idHero, root);
            Data.Apply("WeaponDB", root);
            foreach (var hero in heroDB.GetAll())
                foreach (var weapon in hero.weaponDB.weaponList)
                {
                    weapon.icon_1 = Build.Sprite(hero.heroName + " " + weapon.name + " icono");
                    weapon.weaponPrefab = Model(hero.heroName + " " + weapon.name, models.transform);
                }
            heroDB.ringDB = Data.Load("RingDB", Build.Object<RingDB>("RingDB", root));
            foreach (var ring in heroDB.ringDB.ringsList)
            {
                ring.icon_1 = Build.Sprite(ring.name + " icono");
                ring.icon_3d = Model(ring.name, models.transform);
            }
            heroDB.neckDB = Data.Load("NeckDB", Build.Object<NeckDB>("NeckDB", root));
            foreach (var neck in heroDB.neckDB.neckList)
            {
                neck.icon_1 = Build.Sprite(neck.name + " icono");
                neck.icon_3d = Model(neck.name, models.transform);
            }
        }

        /// <summary>A model prefab (kept under an inactive holder, as an asset) whose child NAME is a
        /// cube.</summary>
        public static GameObject Model(string name, Transform holder)
        {
            var model = Build.Child(name, holder);
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.name = name;
            cube.transform.SetParent(model.transform, false);
            return model;
        }
    }
}
