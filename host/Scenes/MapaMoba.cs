// The MOBA map "MapaMoba", loaded additively into the play scene by LoaderEscena: the MOBA settings
// and spawn queue, the player managers, two lanes per team (PathTeam with TriggerPath waypoints),
// per team two towers (MobaSpawnBuild, each swapping the enemy lane to mega creeps when it falls)
// and a crystal that depends on them (MobaSpawnStructure, victoryOnKiller), the lanes' creep
// spawners, a damage post and a supply zone, the forest sentinel and the wanderer, the power-ups,
// the start points, and the MOBA HUD (inventory and minimap). Positions and numbers: data/MapaMoba.json.
using Moba;
using Moba.Invetory;
using Moba.Supply;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the MOBA map under one root object. It first turns the AI hero prefabs from heroDB.ia
    /// into MOBA units, swapping in the MOBA action and a trigger, and keeps those and the shared
    /// effects under an inactive holder. Then it adds the match controller, the player components,
    /// the start points, the lanes, each team's structures, the neutral spawners and the power-ups.
    /// Tower links to enemy creeps are set only after both teams exist. The HUD is built next, and
    /// the map data is applied to the root last. Many fields are set by reflection from name
    /// strings, so those public field names are part of the contract.
    /// </summary>
    public static class MapaMoba
    {
        public static void Build()
        {
            // A new, empty root, so every Find on it below only sees children added in this
            // method.
            var root = new GameObject("MapaMoba").transform;
            var prefabs = Scenes.Build.Child("PrefabsMoba", root);
            // The inactive holder keeps the templates placed under it from being active in the
            // scene.
            prefabs.SetActive(false);
            var observerIA = Heroes.AiObserver(root);
            // Transform.Find searches only root's children, and at this point these are
            // PrefabsMoba plus whatever Heroes.AiObserver added, so the call above must run first.
            var heroDB = root.Find("HeroDB").GetComponent<HeroDB>();
            // Each call looks up the AI hero with the given idHero in heroDB.ia; a missing id
            // makes List.Find return null and the call throw.
            Ai<IACreep, TriggerCreep>(heroDB, 110, prefabs.transform);
            // The AtaqueArea object next to the observer is cloned into the holder as AtaqueTorre,
            // and the tower and the supply-damage post both use that one clone as their area
            // attack.
            var towerShot = Object.Instantiate(observerIA.transform.parent.Find("AtaqueArea").gameObject, prefabs.transform);
            towerShot.name = "AtaqueTorre";
            Ai<IATower, TriggerTower>(heroDB, 111, prefabs.transform).hero._skill.heroAttacksArea = towerShot;
            Ai<IACristal, TriggerCristal>(heroDB, 112, prefabs.transform);
            var sentinel = Ai<IASentinel, TriggerSentinel>(heroDB, 113, prefabs.transform);
            Ai<IAWandering, TriggerWandering>(heroDB, 114, prefabs.transform);
            Ai<IASupplyDamage, TriggerSupplyDamage>(heroDB, 115, prefabs.transform).hero._skill.heroAttacksArea = towerShot;
            // Only the sentinel gets an immune effect: a networked object with an idle particle
            // system.
            sentinel.immuneEffect_prefab = Scenes.Build.Object<ImmuneEffect>("ImmuneEffect", prefabs.transform);
            sentinel.immuneEffect_prefab.gameObject.AddComponent<NetworkIdentity>();
            sentinel.immuneEffect_prefab.idleEffect = Scenes.Build.Object<ParticleSystem>("idle", sentinel.immuneEffect_prefab.transform);

            var settings = Scenes.Build.Object<MobaController>("MobaController", root);
            // The spawn queue lives on the same GameObject as MobaController.
            settings.gameObject.AddComponent<MobaSpawnQueue>();
            var players = Scenes.Build.Object<MobaPlayerInit>("MobaPlayer", root);
            players.triggerPlayerPrefab = Trigger<TriggerPlayer>("TriggerPlayer", prefabs.transform);
            players.effectPrefab = Scenes.Build.Object<HealEffect>("HealEffect", prefabs.transform);
            players.effectPrefab.gameObject.AddComponent<NetworkIdentity>();
            players.effectPrefab.idleEffect = Scenes.Build.Object<ParticleSystem>("idleEffect", players.effectPrefab.transform);
            players.effectPrefab.healEffect = Scenes.Build.Object<ParticleSystem>("healEffect", players.effectPrefab.transform);
            players.levelUpEffectPrefab = Scenes.Build.Fill(Scenes.Build.Object<LevelUpEffect>("LevelUpEffect", prefabs.transform));
            var items = Items();
            players.gameObject.AddComponent<MobaPlayerItems>().itemsSetting = items;
            var stats = players.gameObject.AddComponent<MobaPlayerStats>();
            // FindObjectOfType returns an active StatsDB loaded in any scene, so one must already
            // exist when this runs.
            stats.statsDB = Object.FindObjectOfType<StatsDB>();
            var dead = players.gameObject.AddComponent<MobaPlayerDead>();
            // The experience component is created here and handed to the death handler, so both
            // work on the same instance.
            dead.mobaPlayerExperience = players.gameObject.AddComponent<MobaPlayerExperience>();
            // GameObject.Find only finds active objects, so an active object named Canvas must
            // exist. The true argument lets the SkillController be found even while it is
            // inactive.
            players.gameObject.AddComponent<MobaPlayerSkills>().skillController = GameObject.Find("Canvas").GetComponentInChildren<SkillController>(true);

            var word = Scenes.Build.Object<WordConfiguration>("WordConfiguration", root);
            word.configEquipo = word.gameObject.AddComponent<ConfigPoss_Team>();
            // The team lists are added to without being created here, so ConfigPoss_Team must
            // provide them non-null.
            word.configEquipo.net_start_positions_0.Add(Scenes.Build.Object<StartPoint>("Inicio0", word.transform));
            word.configEquipo.net_start_positions_1.Add(Scenes.Build.Object<StartPoint>("Inicio1", word.transform));

            var lanes = Scenes.Build.Object<ConfigPathMoba>("Caminos", root);
            foreach (var name in new[] { "red_R", "red_L", "blue_R", "blue_L" })
            {
                var lane = Scenes.Build.Object<PathTeam>(name, lanes.transform);
                // Each of the four lanes gets five waypoints, P0 to P4, in path order.
                lane.path = new TriggerPath[5];
                for (int i = 0; i < lane.path.Length; i++)
                    lane.path[i] = Scenes.Build.Object<TriggerPath>("P" + i, lane.transform);
            }

            foreach (var team in new[] { "Equipo0", "Equipo1" })
            {
                var t = Scenes.Build.Child(team, root).transform;
                foreach (var side in new[] { "R", "L" })
                {
                    Spawner<MobaSpawnBuild>("Torre_" + side, t, observerIA);
                    Spawner<MobaSpawnCreep>("Creeps_" + side, t, observerIA);
                    // The mega-creep spawner starts inactive, beside the normal creep spawner for
                    // the same side.
                    Spawner<MobaSpawnCreep>("MegaCreeps_" + side, t, observerIA).gameObject.SetActive(false);
                }
                var crystal = Spawner<MobaSpawnStructure>("Cristal", t, observerIA);
                // The crystal depends on its own team's two towers, found by child name, so this
                // only works after the side loop above has created Torre_R and Torre_L.
                crystal.dependencies = new MobaBuildingDependencies[] { t.Find("Torre_R").GetComponent<MobaSpawnBuild>(), t.Find("Torre_L").GetComponent<MobaSpawnBuild>() };
                Spawner<MobaSpawnSupplyDamage>("PuestoDanio", t, observerIA);
                var supply = Scenes.Build.Object<MobaSupply>("Suministro", t);
                var zone = supply.gameObject.AddComponent<SphereCollider>();
                zone.isTrigger = true;
                supply.coll = zone;
                // A kinematic Rigidbody lets the trigger sphere raise trigger events without
                // physics moving the object.
                supply.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            }
            // Runs only after both teams exist, because each tower is given the enemy team's creep
            // spawners on its own side. For example, Equipo0/Torre_R receives Equipo1/Creeps_R and
            // Equipo1/MegaCreeps_R.
            foreach (var (team, enemy) in new[] { ("Equipo0", "Equipo1"), ("Equipo1", "Equipo0") })
                foreach (var side in new[] { "R", "L" })
                {
                    var tower = root.Find(team + "/Torre_" + side).GetComponent<MobaSpawnBuild>();
                    tower.simpleCreeps = root.Find(enemy + "/Creeps_" + side).gameObject;
                    tower.megaCreeps = root.Find(enemy + "/MegaCreeps_" + side).gameObject;
                }
            // The sentinel and the wanderer are neutral, so they hang from the root rather than
            // from a team.
            Spawner<MobaSpawnSentinel>("Centinela", root, observerIA);
            Spawner<MobaSpawnWandering>("Errante", root, observerIA);

            var powerUps = Scenes.Build.Object<SpawnItemMOBA>("PowerUps", root);
            // A single power-up template: networked, with a kinematic trigger sphere, spawning at
            // the one location Lugar0.
            var powerUp = Scenes.Build.Object<Damage>("PowerUp", prefabs.transform);
            powerUp.gameObject.AddComponent<NetworkIdentity>();
            powerUp.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            powerUp.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            // DamagePopup is looked up next to the observer, the same place AtaqueArea came from.
            powerUp.popUpPrefab = observerIA.transform.parent.Find("DamagePopup");
            powerUps.powerUp = new[] { powerUp.gameObject };
            powerUps.powerUpSpawnLocation = new[] { Scenes.Build.Child("Lugar0", powerUps.transform).transform };

            // The HUD is built before Data.Apply, so the map data is applied after everything
            // else.
            Hud(items);
            Data.Apply("MapaMoba", root);
        }

        /// <summary>The AI hero idHero of the match's prefabs with the MOBA AI T (in place of the
        /// plain AI) and its trigger.</summary>
        static T Ai<T, TTrigger>(HeroDB heroDB, int idHero, Transform prefabs) where T : HeroActions where TTrigger : MonoBehaviour
        {
            // The component is changed on the prefab itself, so every later instance of this hero
            // carries the MOBA AI.
            var hero = heroDB.ia.Find(h => h.idHero == idHero).heroPrefab.GetComponent<HeroIA>();
            // DestroyImmediate removes the old action at once, so it is gone before the new one
            // takes its place in hero._action.
            Object.DestroyImmediate(hero._action);
            var ai = hero.gameObject.AddComponent<T>();
            ai.c = hero._controller;
            hero._action = ai;
            // GetField with only a name finds public fields only, so T must expose public hero and
            // trigger_prefab fields; otherwise it returns null and the call throws.
            typeof(T).GetField("hero").SetValue(ai, hero);
            typeof(T).GetField("trigger_prefab").SetValue(ai, Trigger<TTrigger>("Trigger" + typeof(T).Name, prefabs));
            // Returned so callers can go on configuring it, as the tower, supply-damage and
            // sentinel setups do.
            return ai;
        }

        static T Trigger<T>(string name, Transform prefabs) where T : MonoBehaviour
        {
            var trigger = Scenes.Build.Object<T>(name, prefabs);
            var sphere = trigger.gameObject.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            // The kinematic Rigidbody makes the sphere report trigger contacts while staying put;
            // the sphere is then stored in T's public trigger field.
            trigger.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            typeof(T).GetField("trigger").SetValue(trigger, sphere);
            return trigger;
        }

        static T Spawner<T>(string name, Transform parent, NetObserverIA observerIA) where T : MonoBehaviour
        {
            var spawner = Scenes.Build.Object<T>(name, parent);
            // Every spawner type must have a public field named observer_prefab; the same observer
            // is shared by all spawners.
            typeof(T).GetField("observer_prefab").SetValue(spawner, observerIA);
            return spawner;
        }

        /// <summary>The ItemsSetting asset with its necks, rings and one weapons list for every hero.</summary>
        static ItemsSetting Items()
        {
            var items = Data.Load("ItemsSetting", ScriptableObject.CreateInstance<ItemsSetting>());
            items.necks = Data.Load("MobaNecks", ScriptableObject.CreateInstance<NecksSetting>());
            items.rings = Data.Load("MobaRings", ScriptableObject.CreateInstance<RingsSetting>());
            var weapons = Data.Load("MobaWeapons", ScriptableObject.CreateInstance<WeaponsSetting>());
            // Every entry in items.weapons gets the same WeaponsSetting instance, so an edit
            // through one entry is seen by all of them.
            foreach (var w in items.weapons)
                w.weapons = weapons;
            // Icons are looked up by item name alone, so two items with one name share an icon.
            foreach (var w in weapons.weapons)
                w.icon_1 = Scenes.Build.Sprite(w.name);
            foreach (var n in items.necks.necks)
                n.icon_1 = Scenes.Build.Sprite(n.name);
            foreach (var r in items.rings.rings)
                r.icon_1 = Scenes.Build.Sprite(r.name);
            return items;
        }

        /// <summary>The MOBA HUD: the inventory button, the inventory with its tabs, lists and stats
        /// panel, the experience bar, and the minimap.</summary>
        static void Hud(ItemsSetting items)
        {
            var canvas = Ui.Canvas("CanvasMoba");
            var inventory = Scenes.Build.Object<InventoryController>("Inventario", canvas);
            // Two 0.3-second states, with _mostrar as the default state.
            Ui.Animator(inventory.gameObject, "_mostrar", ("_mostrar", 0.3f), ("_ocultar", 0.3f));
            inventory.anima = inventory.GetComponent<Animator>();
            inventory.canvasGroup = inventory.gameObject.AddComponent<CanvasGroup>();

            var show = Scenes.Build.Object<ShowInventory>("BotonInventario", inventory.transform);
            // The Mostrar button calls Toggle on ShowInventory.
            Ui.Button("Mostrar", show.transform, show, "Toggle");
            var glow = Ui.Image("Brillo", show.transform);
            glow.sprite = Scenes.Build.Sprite("brillo");
            show.glow = glow.gameObject;
            Ui.Animator(show.gameObject, "idle", ("idle", 0f));
            show.anim = show.GetComponent<Animator>();
            show.inventoryController = inventory;
            // Like the skill controller lookup, this needs an active Canvas but accepts an
            // inactive GameMenu.
            show.gameMenu = GameObject.Find("Canvas").GetComponentInChildren<GameMenu>(true);
            inventory.showInventory = show;

            var container = Scenes.Build.Object<ContainerInventory>("Contenedor", inventory.transform);
            Ui.Animator(container.gameObject, "idle", ("idle", 0f));
            container.anim = container.GetComponent<Animator>();
            inventory.containerInventory = container;

            var panel = Scenes.Build.Object<PanelInventory>("Panel", container.transform);
            panel.inventoryController = inventory;
            panel.topic = Scenes.Build.Object<TextMeshProUGUI>("Tema", panel.transform);
            panel.b_weapon = Ui.Button("Armas", panel.transform, panel, "ShowWeapons");
            panel.b_neck = Ui.Button("Collares", panel.transform, panel, "ShowNeck");
            panel.b_ring = Ui.Button("Anillos", panel.transform, panel, "ShowRing");
            // All three lists share the same panel and items setting; each gets its own container
            // and element template.
            panel.weaponsList = List<WeaponsList>("ListaArmas", panel, items);
            panel.necksList = List<NecksList>("ListaCollares", panel, items);
            panel.ringsList = List<RingsList>("ListaAnillos", panel, items);
            container.panelInventory = panel;

            var status = Scenes.Build.Object<PanelStatus>("Estado", container.transform);
            status.inventoryController = inventory;
            status.panelInventory = panel;
            // Six stat rows, Valor0 to Valor5, each with a value text and an equipped text.
            status.stats = new ValueStatus[6];
            for (int i = 0; i < status.stats.Length; i++)
            {
                var row = Scenes.Build.Object<ValueStatus>("Valor" + i, status.transform);
                row.t_value = Scenes.Build.Object<TextMeshProUGUI>("Valor", row.transform);
                row.t_equip = Scenes.Build.Object<TextMeshProUGUI>("Equipado", row.transform);
                status.stats[i] = row;
            }
            // The status panel is referenced from both the container and the inventory controller.
            container.panelStatus = inventory.panelStatus = status;

            var experience = Scenes.Build.Object<PanelExperience>("Experiencia", inventory.transform);
            experience.fill = Ui.Image("Barra", experience.transform);
            experience.fill.sprite = Scenes.Build.Sprite("Barra");
            experience.levelFull = Scenes.Build.Child("NivelMaximo", experience.transform);
            Ui.Text("Texto", experience.levelFull.transform);
            experience.inventory = inventory;
            inventory.panelExperience = experience;

            var minimap = Scenes.Build.Object<MinimapController>("Minimapa", canvas);
            Ui.Animator(minimap.gameObject, "_mostrar", ("_mostrar", 0.3f), ("_ocultar", 0.3f));
            minimap.anima = minimap.GetComponent<Animator>();
            minimap.canvasGroup = minimap.gameObject.AddComponent<CanvasGroup>();
            minimap.viewEnemy = Scenes.Build.Object<MinimapViewEnemy>("VistaEnemigos", minimap.transform);
            minimap.viewEnemy.minimap = minimap;
            minimap.pointPrefab = Scenes.Build.Object<Point>("Punto", minimap.transform);
            minimap.pointPrefab.img = minimap.pointPrefab.gameObject.AddComponent<Image>();
            // Each sprite is named exactly like the public Point field it fills, so adding an icon
            // means adding a field and a sprite with the same name.
            foreach (var icon in new[] { "iconPlayerLocal", "iconPlayerAlly", "iconPlayerEnemy", "iconDead" })
                typeof(Point).GetField(icon).SetValue(minimap.pointPrefab, Scenes.Build.Sprite(icon));
            Data.Apply("CanvasMoba", canvas);
        }

        /// <summary>An item list: a container and the element prefab (icon, level, lock, equipped and
        /// selected marks, and the button that selects it).</summary>
        static T List<T>(string name, PanelInventory panel, ItemsSetting items) where T : MonoBehaviour
        {
            var list = Scenes.Build.Object<T>(name, panel.transform);
            var container = Scenes.Build.Child("Contenedor", list.transform).transform;
            var element = Scenes.Build.Object<Element>("Elemento", list.transform);
            // The element template starts inactive, so only its clones appear in the list.
            element.gameObject.SetActive(false);
            element.img = Ui.Image("Icono", element.transform);
            element.level = Scenes.Build.Object<TextMeshProUGUI>("Nivel", element.transform);
            // The Elegir button is stored as imgLocked, and its click calls ButtonSelect on the
            // element.
            element.imgLocked = Ui.Button("Elegir", element.transform, element, "ButtonSelect");
            var equip = Ui.Image("Equipado", element.transform);
            equip.sprite = Scenes.Build.Sprite("equipado");
            element.equip = equip.gameObject;
            element.i_select = Ui.Image("Seleccionado", element.transform);
            element.i_select.sprite = Scenes.Build.Sprite("seleccionado");
            // The selection mark starts hidden.
            element.i_select.gameObject.SetActive(false);
            // These four public fields are set by name. A missing field makes GetField return null
            // and the call throw; a value of the wrong type makes SetValue throw an
            // ArgumentException.
            foreach (var (field, value) in new (string, object)[] { ("panelInventory", panel), ("elementPrefab", element), ("container", container), ("itemsSetting", items) })
                typeof(T).GetField(field).SetValue(list, value);
            return list;
        }
    }
}
