// The hero inventory "InventarioHero": the hero list with a preview a hero, buying a hero, the item
// list, the stats chart and description, the skill slots with their picker, the top bar, the panel
// for missing resources and the full-screen fade. Muestra builds the hero preview, which the
// training scene holds too.
using System.Reflection;
using DataGame;
using UnityEngine;

namespace Host.Scenes
{
    public static class InventarioHero
    {
        /// <summary>The hero preview: one model prefab a hero (an Animator, a right hand for the
        /// weapon) kept as an asset, the stage that holds the instances, and the drag rotator.</summary>
        public static HeroMuestraController Muestra(AwakeInit startUp)
        {
            var heroDB = startUp.GetComponent<HeroDB>();
            var controller = Build.Object<HeroMuestraController>("HeroMuestraController");
            controller.statsDB = startUp.GetComponent<StatsDB>();
            controller.hero_contend = Build.Child("Escenario", controller.transform);
            controller.muestraRotate = Build.Object<MuestraRotate>("MuestraRotate", controller.transform);
            controller.muestraRotate.objeto = controller.hero_contend;
            controller.db_hero = Build.Object<DB_HeroMuestra>("DB_HeroMuestra", controller.transform);
            var models = Build.Child("Modelos", controller.db_hero.transform);
            models.SetActive(false);
            var entries = new System.Collections.Generic.List<DataHeroMuestra>();
            foreach (var hero in heroDB.hero)
            {
                var model = Build.Object<HeroMuestra>(hero.heroName, models.transform);
                model.rightHand = Build.Child("ManoDerecha", model.transform).transform;
                Ui.Animator(model.gameObject, "idle", ("idle", 1f), ("training", 1f));
                model.anim = model.GetComponent<Animator>();
                entries.Add(new DataHeroMuestra { name = hero.heroName, idHero = hero.idHero, db_hero = model, db_weapon = hero.weaponDB });
            }
            typeof(DB_HeroMuestra).GetField("heroMuestra", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller.db_hero, entries.ToArray());
            return controller;
        }
    }
}
