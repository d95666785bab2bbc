// The match's prefabs, as the project's assets would hold them: the hero database with its skills
// (and its items from ItemDB), each hero's model (HeroPlayer or HeroIA with its parts), the observers that carry
// them (the game player NetObserverPlayer and the AI's NetObserverIA), the attack area, the skills,
// the popups, the health bars and the target ring. As prefab assets, they sit under an inactive
// holder (so their clones start active); the values are in data/Heroes.json.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

namespace Host.Scenes
{
    public static class Heroes
    {
        /// <summary>The game player prefab (NetObserverPlayer) under the prefabs' holder, with its
        /// hero database under parent.</summary>
        public static NetObserverPlayer GamePlayer(Transform parent, Transform prefabs)
        {
            // Root makes the HeroDB object under parent and the hero models under prefabs, and it
            // returns prefabs, so every prefab of the set shares that holder.
            var root = Root(parent, prefabs);
            var observer = Observer<NetObserverPlayer>("NetObserverPlayer", root);
            observer.cc = observer.gameObject.AddComponent<CharacterController>();
            observer.player = observer.gameObject.AddComponent<InstantiateHeroPlayer>();
            // Marioneta is built beside the observer under the holder, with its own
            // CharacterController, and the observer keeps it as marioneta_prefab.
            var marioneta = Build.Object<MarionetaPlayer>("Marioneta", root);
            marioneta.cc = marioneta.gameObject.AddComponent<CharacterController>();
            observer.marioneta_prefab = marioneta;
            // Apply runs on the prefabs holder, so the paths in Heroes.json are relative to it,
            // and it only runs once the whole set is built.
            Data.Apply("Heroes", root);
            return observer;
        }

        /// <summary>The AI's observer prefab (NetObserverIA, moved by its NavMeshAgent), under parent.</summary>
        public static NetObserverIA AiObserver(Transform parent)
        {
            // The AI version makes its own Prefabs holder under parent and switches it off before
            // anything is built in it.
            var prefabs = Build.Child("Prefabs", parent).transform;
            prefabs.gameObject.SetActive(false);
            var root = Root(parent, prefabs);
            var observer = Observer<NetObserverIA>("NetObserverIA", root);
            observer.coll = observer.gameObject.AddComponent<CapsuleCollider>();
            observer.agent = observer.gameObject.AddComponent<NavMeshAgent>();
            observer.player = observer.gameObject.AddComponent<InstantiateHeroIA>();
            Data.Apply("Heroes", root);
            return observer;
        }

        /// <summary>The hero database (with its own AwakeInit, as it outlives the scene's), each hero's
        /// model, skills and weapons.</summary>
        static Transform Root(Transform parent, Transform root)
        {
            // HeroDB sits under parent, outside the inactive holder, and Observer later finds it
            // there by that name.
            var go = Build.Child("HeroDB", parent);
            // Load overwrites the component's serialized fields from HeroDB.json and returns the
            // same component.
            var heroDB = Data.Load("HeroDB", go.AddComponent<HeroDB>());
            ItemDB.Create(heroDB);
            var skillDB = Data.Load("SkillDB", go.AddComponent<SkillDB>());
            // One AtaqueArea is built and every hero model gets it as heroAttacksArea.
            var attack = DamagePrefab("AtaqueArea", root);
            // SkillDB's private skills field is read by reflection, and a missing field makes
            // GetField return null and the cast of its value throws.
            foreach (var level in skillDB.GetType().GetField("skills", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(skillDB) as SkillByUrgrade[])
                foreach (var skill in level.skill)
                {
                    skill.skillIcon = Build.Sprite(skill.skillName);
                    // Skill types 3, 5 and 7 get a plain networked effect, and every other type
                    // gets a Damage prefab, so type 5 gives an Effect and type 4 gives a Damage.
                    skill.skillPrefab = skill.skillType == 3 || skill.skillType == 5 || skill.skillType == 7
                        ? Effect(skill.skillName, root) : DamagePrefab(skill.skillName, root).gameObject;
                }
            foreach (var hero in heroDB.GetAll())
            {
                hero.skillDB = skillDB;
                // An idHero below 100 gives a HeroPlayer model and 100 or above a HeroIA, so 101
                // is an AI model.
                hero.heroPrefab = hero.idHero < 100 ? Model<HeroPlayer>(hero.heroName, root, attack) : Model<HeroIA>(hero.heroName, root, attack);
            }
            // The AwakeInit list holds only heroDB.
            go.AddComponent<DataGame.AwakeInit>().comps = new IInit[] { heroDB };
            return root;
        }

        static T Observer<T>(string name, Transform root) where T : NetObserver
        {
            var go = Build.Child(name, root);
            go.AddComponent<NetworkIdentity>();
            var observer = go.AddComponent<T>();
            observer.nt = go.AddComponent<NetworkTransform>();
            // The private heroDB field is set by reflection from root.parent's HeroDB child, so
            // root must sit directly under the parent that Root used, or Find returns null.
            typeof(NetObserver).GetField("heroDB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(observer, root.parent.Find("HeroDB").GetComponent<HeroDB>());
            var target = Build.Object<Target_Observer>("Target_Observer", go.transform);
            target.observer = observer;
            target.coll = target.gameObject.AddComponent<CapsuleCollider>();
            // The Target_Observer child has a trigger capsule, and a touch release on it calls its
            // Ended method.
            target.coll.isTrigger = true;
            observer.target_observer = target;
            Ui.Listen(target.gameObject.AddComponent<AgentTouchEvent>().event_up_select, target, "Ended");
            return observer;
        }

        /// <summary>A hero's model: the Hero with its controller, actions, stats, skills, inventory,
        /// animator, popups and stun effect.</summary>
        static GameObject Model<T>(string name, Transform root, Damage attack) where T : Hero
        {
            var go = Build.Child(name, root);
            go.tag = "Player";
            var hero = go.AddComponent<T>();
            var body = go.AddComponent<CapsuleCollider>();
            body.isTrigger = true;
            hero._status = go.AddComponent<Stats>();
            hero._status.hero = hero;
            // SkillManager and Inventory are taken with GetComponent and not added, so they must
            // already be on the object once T is added, or the next line throws.
            hero._skill = go.GetComponent<SkillManager>();
            hero._skill.hero = hero;
            hero._skill.attackPoint = Build.Child("AttackPoint", go.transform).transform;
            hero._skill.heroAttacksArea = attack.gameObject;
            hero._inventory = go.GetComponent<Inventory>();
            hero._inventory.hero = hero;
            hero._animator = go.AddComponent<HeroAnimator>();
            hero._animator.anim = go.AddComponent<Animator>();
            // The default state is Idle, and Dead is 1 second long.
            Ui.Animator(go, "Idle", ("Idle", 0f), ("Dead", 1f));
            hero._pop_up = go.AddComponent<PopUp>();
            hero._pop_up.hero = hero;
            // Popup, Bars and Ring look the object up under root before building it, so every hero
            // shares one DamagePopup, one PointsBars and one HeroTargetSelect.
            hero._pop_up.PopUpGeneric = Popup(root).transform;
            hero._statusEffect = go.AddComponent<StatusEffects>();
            hero._statusEffect.headPoint = Build.Child("Cabeza", go.transform).transform;
            hero._statusEffect.stunedEffect = Effect("Aturdido", root);
            hero.prefab_points_bars = Bars(root);
            hero.prefab_target_select = Ring(root);
            if (hero is HeroPlayer player)
            {
                player._controller = go.AddComponent<HeroControllerPlayer>();
                player._controller.hero = player;
                var actions = go.AddComponent<HeroActionsPlayer>();
                actions.hero = player;
                actions.c = player._controller;
                hero._action = actions;
            }
            else
            {
                // The cast goes through Hero because T is generic; this branch only runs for
                // HeroIA.
                var ia = (HeroIA)(Hero)hero;
                ia._controller = go.AddComponent<HeroControllerIA>();
                ia._controller.hero = ia;
                // The name IA 101 gets IABossRock, IA 102 gets IAHero, and every other AI gets
                // SimpleIA; the cast to SimpleIA needs both of those types to derive from it.
                var actions = (SimpleIA)go.AddComponent(name == "IA 101" ? typeof(IABossRock) : name == "IA 102" ? typeof(IAHero) : typeof(SimpleIA));
                actions.hero = ia;
                actions.c = ia._controller;
                hero._action = actions;
            }
            return go;
        }

        /// <summary>A networked hit area or projectile (Damage: trigger and body).</summary>
        static Damage DamagePrefab(string name, Transform root)
        {
            var go = Build.Child(name, root);
            go.AddComponent<NetworkIdentity>();
            // The trigger sphere and the Rigidbody give the hit area its contact events.
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<Rigidbody>();
            var damage = go.AddComponent<Damage>();
            damage.popUpPrefab = Popup(root).transform;
            return damage;
        }

        /// <summary>An item on the floor (a Damage for allies: a power-up rune or a life item).</summary>
        public static GameObject Item(string name, Transform prefabs)
        {
            // A floor item is a Damage prefab told apart only by its Item tag.
            var item = DamagePrefab(name, prefabs);
            item.gameObject.tag = "Item";
            return item.gameObject;
        }

        /// <summary>A networked effect a self skill spawns (placeholder art).</summary>
        static GameObject Effect(string name, Transform root)
        {
            var go = Build.Child(name, root);
            go.AddComponent<NetworkIdentity>();
            return go;
        }

        static GameObject Popup(Transform root)
        {
            // If root already has a DamagePopup from an earlier call, that one is returned.
            var found = root.Find("DamagePopup");
            if (found != null)
                return found.gameObject;
            var popup = Build.Object<DamagePopup>("DamagePopup", root);
            popup.textMesh = Build.Object<TMPro.TextMeshPro>("Texto", root).gameObject;
            return popup.gameObject;
        }

        static PointsBars Bars(Transform root)
        {
            var found = root.Find("PointsBars");
            if (found != null)
                return found.GetComponent<PointsBars>();
            var bars = Build.Object<PointsBars>("PointsBars", root);
            bars.canvas_group = bars.gameObject.AddComponent<CanvasGroup>();
            bars.anima = bars.gameObject.AddComponent<Animator>();
            bars.dataRunas = bars.gameObject.AddComponent<UIRunasDB>();
            bars.nick = Build.Object<TMPro.TextMeshProUGUI>("Nick", bars.transform);
            // There are two bar sets: index 0 is Aliado and index 1 is Enemigo, each with its own
            // danger, life, energy, shield and letter images.
            bars.pointBars = new UIPointBar[2];
            for (int i = 0; i < 2; i++)
            {
                var comp = Build.Child(i == 0 ? "Aliado" : "Enemigo", bars.transform);
                bars.pointBars[i] = new UIPointBar
                {
                    comp = comp,
                    CurrentHitDanger = Ui.Image("Peligro", comp.transform),
                    CurrentHitPoint = Ui.Image("Vida", comp.transform),
                    CurrentEnergyPoint = Ui.Image("Energia", comp.transform),
                    img_escudo = Ui.Image("Escudo", comp.transform),
                    img_letra = Ui.Image("Letra", comp.transform),
                };
            }
            return bars;
        }

        static HeroTargetSelect Ring(Transform root)
        {
            // If root already has a HeroTargetSelect, it is returned as it is.
            var found = root.Find("HeroTargetSelect");
            if (found != null)
                return found.GetComponent<HeroTargetSelect>();
            var ring = Build.Object<HeroTargetSelect>("HeroTargetSelect", root);
            ring.contend = Build.Child("Anillo", ring.transform);
            ring.img = ring.contend.AddComponent<SpriteRenderer>();
            ring.anima = ring.gameObject.AddComponent<Animator>();
            // Both states last 0.2 seconds, AnimationHide fires at the end of hide, and the hide
            // condition moves StartTarget on to hide.
            var states = Ui.Animator(ring.gameObject, "StartTarget", ("StartTarget", 0.2f), ("hide", 0.2f));
            states.Find("hide").AddEvent(0.2f, "AnimationHide");
            states.AddTransition("StartTarget", "hide", new AnimatorControllerCondition("hide"));
            return ring;
        }
    }
}
