// The play scene "Partida" the lobby manager loads: InitGamePlayer with its LoaderEscena (the map
// scene of the lobby's world and map, additively), the match's controllers (GameEvent,
// GameController, HeroContend, statistics, victory, deaths, targets, the clock), the camera, and
// the HUD: skill and attack buttons, portraits, kill feed and counter, notes, the pause menu and
// the end panel.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the play scene in code: controllers and camera at the scene root, the HUD on one
    /// canvas, then the "Partida" data.
    /// </summary>
    public static class Partida
    {
        public static void Build()
        {
            // Only the HeroDB of the StartUp object is kept; the kill feed and the portraits use
            // it.
            var heroDB = StartUp.Create().GetComponent<HeroDB>();
            // A null parent puts the object at the scene root.
            var init = Scenes.Build.Object<InitGamePlayer>("InitGamePlayer", null);
            init.loaderEscena = Scenes.Build.Object<LoaderEscena>("LoaderEscena", init.transform);
            // This MapDB is shared with the adventure data at 355, so both read the same maps.
            init.loaderEscena.map_db = Data.Load("MapDB", init.loaderEscena.gameObject.AddComponent<MapDB>());
            new GameObject("InitPlayerLocal").AddComponent<InitPlayerLocal>();
            // GameEvent, GameController and the other match controllers all share this single
            // GameObject.
            var game = new GameObject("GameController");
            game.AddComponent<GameEvent>();
            game.AddComponent<GameController>();
            game.AddComponent<HeroContend>();
            game.AddComponent<TargetLocalPlayerController>();
            var victory = game.AddComponent<ControllerVictory>();
            // The AdventureDB is a component of the same GameController object, filled from data
            // before its mapDB is set.
            victory.adventureDB = Data.Load("AdventureDB", game.AddComponent<Adventure.AdventureDB>());
            victory.adventureDB.mapDB = init.loaderEscena.map_db;
            game.AddComponent<ControllerEliminatedEnemies>();

            var camera = Scenes.Build.Object<Camera>("Main Camera", null);
            // The "MainCamera" tag is what Unity's Camera.main looks for.
            camera.tag = "MainCamera";
            var control = camera.gameObject.AddComponent<CameraControl>();
            // CameraControl drives the camera's own transform.
            control.camera_rt = camera.transform;
            camera.gameObject.AddComponent<EZCameraShake.CameraShaker>();
            var state = Scenes.Build.Object<CameraState>("CameraState", null);
            state.cameraController = control;
            // An inactive holder, so the observer view template and its CharacterController sit
            // unused until cloned.
            var prefabs = Scenes.Build.Child("Prefabs", state.transform);
            prefabs.SetActive(false);
            state.viewLocalObserver_prefab = Scenes.Build.Object<ViewLocalObserver>("ViewLocalObserver", prefabs.transform);
            state.viewLocalObserver_prefab.cc = state.viewLocalObserver_prefab.gameObject.AddComponent<CharacterController>();

            var canvas = Ui.Canvas();
            // The loading text is the only object in obj_loading.
            var loading = Ui.Text("Cargando", canvas);
            init.obj_loading = new[] { loading.gameObject };
            // The clock panel is stored on the victory controller.
            victory.spawnReloj = Reloj(canvas);
            var stats = Scenes.Build.Object<ObserversStatistics>("ObserversStatistics", canvas);
            // Salir is added to the end panel's Botones here because its target is the statistics
            // object.
            stats.panelEndGame = EndPanel(canvas);
            Ui.Button("Salir", stats.panelEndGame.botones.transform, stats, "Salir");
            var killer = Scenes.Build.Object<PanelGame_KillerController>("PanelGame_KillerController", canvas);
            killer.controllerVictory = victory;
            killer.observersStatistics = stats;
            // Another inactive holder, for the killer data templates of players and AI.
            var timers = Scenes.Build.Child("Prefabs", killer.transform);
            timers.SetActive(false);
            killer.netDataKillerPlayer_prefab = Scenes.Build.Object<NetDataKillerPlayer>("NetDataKillerPlayer", timers.transform);
            killer.netDataKillerPlayerIA_prefab = Scenes.Build.Object<NetDataKillerPlayerIA>("NetDataKillerPlayerIA", timers.transform);
            KillFeed(canvas, heroDB);
            Portraits(canvas, heroDB);
            Guides(canvas);
            // canvas.Find searches direct children only, by name, so it returns the first
            // "Muertes" under the canvas; the text goes under that object.
            Scenes.Build.Object<TextKills>("Muertes", canvas).text = Ui.Text("Texto", canvas.Find("Muertes"));
            var statistic = Scenes.Build.Object<ButtonStatistic>("ButtonStatistic", canvas);
            // Two buttons on the same object call ShowStatistic and HideStatistic.
            Ui.Button("Estadisticas", statistic.transform, statistic, "ShowStatistic");
            Ui.Button("Ocultar", statistic.transform, statistic, "HideStatistic");
            Skills(canvas, state);
            Notes(canvas);
            Menu(canvas);
            // The transition overlay is added after the rest of the HUD.
            Ui.Transicion(canvas);
            // Values for the "Partida" objects come from data, applied to the canvas once all of
            // it has been built.
            Data.Apply("Partida", canvas);
        }

        /// <summary>
        /// The clock panel is a Gameplay panel too, so it gets the _mostrar/_ocultar states.
        /// </summary>
        static SpawnReloj Reloj(Transform canvas)
        {
            var spawn = Gameplay<SpawnReloj>("Reloj", canvas);
            var prefabs = Scenes.Build.Child("Prefabs", spawn.transform);
            prefabs.SetActive(false);
            // The clock template sits under an inactive holder, with minutes and seconds texts.
            var reloj = Scenes.Build.Object<Game_Reloj>("Game_Reloj", prefabs.transform);
            reloj.t_minutos = Ui.Text("Minutos", reloj.transform);
            reloj.t_segundos = Ui.Text("Segundos", reloj.transform);
            // Reflection sets the private reloj_prefab field; if SpawnReloj has no such field,
            // GetField returns null and SetValue throws NullReferenceException.
            typeof(SpawnReloj).GetField("reloj_prefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(spawn, reloj);
            return spawn;
        }

        /// <summary>The attack button and the three skill buttons, each also read from its key.</summary>
        static void Skills(Transform canvas, CameraState state)
        {
            // The skill panel reaches the camera state.
            var skills = Gameplay<SkillController>("SkillController", canvas);
            skills.cameraState = state;
            skills.b_atack = Scenes.Build.Object<AttackButton>("Ataque", skills.transform);
            skills.b_atack.skill_controller = skills;
            skills.b_atack.img_skill = skills.b_atack.gameObject.AddComponent<Image>();
            // The attack button's Image and Animator are added before Ui.Animator sets up its
            // states.
            skills.b_atack.anima = skills.b_atack.gameObject.AddComponent<Animator>();
            // enable has no length; successful and wrong last 0.2 s.
            Ui.Animator(skills.b_atack.gameObject, "enable", ("enable", 0f), ("successful", 0.2f), ("wrong", 0.2f));
            skills.b_skill = new SkillButton[3];
            // Three skill buttons, "Habilidad0" to "Habilidad2", each with a cooldown text, an
            // Animator and a CanvasGroup.
            for (int i = 0; i < 3; i++)
            {
                var button = skills.b_skill[i] = Scenes.Build.Object<SkillButton>("Habilidad" + i, skills.transform);
                button.skill_controller = skills;
                button.img_skill = button.gameObject.AddComponent<Image>();
                button.text_coldown = Ui.Text("Enfriamiento", button.transform);
                button.anima = button.gameObject.AddComponent<Animator>();
                button.gameObject.AddComponent<CanvasGroup>();
                Ui.Animator(button.gameObject, "enable", ("enable", 0f), ("successful", 0.2f), ("wrong", 0.2f));
            }
        }

        /// <summary>The kill feed: one message at a time, the next one at the end of its clip.</summary>
        static void KillFeed(Transform canvas, HeroDB heroDB)
        {
            // A single message object is reused; it and the controller point at each other.
            var feed = Scenes.Build.Object<PanelGame_KillerMessageController>("PanelGame_KillerMessageController", canvas);
            feed.HeroDB = heroDB;
            var message = feed.killerMessage = Scenes.Build.Object<PanelGame_KillerMessage>("Mensaje", feed.transform);
            message.killerMessageController = feed;
            Scenes.Build.Fill(message);
            // One 2 s clip whose end calls endAnimation.
            Ui.Animator(message.gameObject, "killerMessage_init", ("killerMessage_init", 2f)).Find("killerMessage_init").AddEvent(2f, "endAnimation");
            message.anima = message.GetComponent<Animator>();
        }

        /// <summary>The portraits: the local hero first on the left, allies left and enemies right;
        /// each shows its hero's HP and energy and selects it when pressed.</summary>
        static void Portraits(Transform canvas, HeroDB heroDB)
        {
            // Two lists, left and right, of two portraits each: four in all.
            var targets = Gameplay<PanelGame_TargetsController>("PanelGame_TargetsController", canvas);
            targets.HeroDB = heroDB;
            targets.UiRanuraDB = targets.gameObject.AddComponent<UIRunasDB>();
            targets.lista_l = Portraits("Izquierda", targets);
            targets.lista_r = Portraits("Derecha", targets);
        }

        /// <summary>
        /// Each portrait gets a life and an energy fill, both PanelGame_LimitFill with their own
        /// Image.
        /// </summary>
        static PanelGame_TargetsList Portraits(string name, PanelGame_TargetsController targets)
        {
            var list = Scenes.Build.Object<PanelGame_TargetsList>(name, targets.transform);
            list.target_hero = new PanelGame_Target_Player[2];
            for (int i = 0; i < 2; i++)
            {
                var portrait = list.target_hero[i] = Scenes.Build.Object<PanelGame_Target_Player>("Retrato" + i, list.transform);
                portrait.targets_controller = targets;
                portrait.vida_fill = Scenes.Build.Object<PanelGame_LimitFill>("Vida", portrait.transform);
                portrait.vida_fill.img = portrait.vida_fill.gameObject.AddComponent<Image>();
                portrait.energia_fill = Scenes.Build.Object<PanelGame_LimitFill>("Energia", portrait.transform);
                portrait.energia_fill.img = portrait.energia_fill.gameObject.AddComponent<Image>();
                // The auto-revive icon is kept as a GameObject.
                var autoRevive = Ui.Image("autoRevive", portrait.transform);
                autoRevive.sprite = Scenes.Build.Sprite("autoRevive");
                portrait.autoRevive = autoRevive.gameObject;
                Scenes.Build.Fill(portrait);
                // Seleccionar calls the portrait's SelectTarget.
                Ui.Button("Seleccionar", portrait.transform, portrait, "SelectTarget");
            }
            return list;
        }

        /// <summary>The off-screen guides: an arrow for each other player and creep.</summary>
        static void Guides(Transform canvas)
        {
            var guide = Scenes.Build.Object<PanelGame_TargetGuide>("PanelGame_TargetGuide", canvas);
            // A single arrow template under the guide panel.
            guide.target_prefab = Scenes.Build.Object<PanelGame_Targ>("Guia", guide.transform);
            guide.target_prefab.targetGuide = guide;
            var arrow = guide.target_prefab;
            arrow.rt = (RectTransform)arrow.transform;
            arrow.img_t = Ui.Image("Flecha", arrow.transform);
            arrow.rt_t = (RectTransform)arrow.img_t.transform;
            arrow.img_target = Scenes.Build.Sprite("Objetivo");
            // The arrow starts with the "Flecha" sprite, also kept as img_guide; img_target holds
            // "Objetivo".
            arrow.img_t.sprite = arrow.img_guide = Scenes.Build.Sprite("Flecha");
        }

        /// <summary>The notes: each one shows, stays its delay and hides.</summary>
        static void Notes(Transform canvas)
        {
            var notes = Scenes.Build.Object<NoteMessageController>("NoteMessageController", canvas);
            // Notes are laid out in the controller's own RectTransform.
            notes.contend = (RectTransform)notes.transform;
            var note = notes.noteMessagePrefab = Scenes.Build.Object<NoteMessageElement>("Nota", notes.transform);
            note.noteMessageController = notes;
            // The note text is a TextMeshProUGUI, unlike the other texts made by Ui.Text.
            note.t_message = Scenes.Build.Object<TMPro.TextMeshProUGUI>("Texto", note.transform);
            note.cg = note.gameObject.AddComponent<CanvasGroup>();
            // show and hide last 0.3 s and each ends in its own event.
            var states = Ui.Animator(note.gameObject, "show", ("show", 0.3f), ("hide", 0.3f));
            states.Find("show").AddEvent(0.3f, "EndAnimatorShow");
            states.Find("hide").AddEvent(0.3f, "EndAnimatorHide");
            note.anim = note.GetComponent<Animator>();
        }

        /// <summary>The pause menu on Escape: resume, and Salir (GameController.ExitGame).</summary>
        static void Menu(Transform canvas)
        {
            var menu = Scenes.Build.Object<GameMenu>("GameMenu", canvas);
            // Reanudar and Salir sit under the "Menu" child and call the GameMenu's methods.
            menu.menu = Scenes.Build.Child("Menu", menu.transform);
            Ui.Button("Reanudar", menu.menu.transform, menu, "Reanudar");
            Ui.Button("Salir", menu.menu.transform, menu, "Salir");
            var touch = Scenes.Build.Object<TouchController>("TouchController", canvas);
            // The touch controller is built with the menu and casts its rays through a
            // RaycastAgent on the same object.
            touch.rc = touch.gameObject.AddComponent<RaycastAgent>();
        }

        /// <summary>The end panel: Victoria or Derrota, the table (a row a team and a hero) and Salir.</summary>
        static Game_PanelEndGame EndPanel(Transform canvas)
        {
            // Victory, defeat and disconnected messages are kept as GameObjects.
            var panel = Scenes.Build.Object<Game_PanelEndGame>("Game_PanelEndGame", canvas);
            panel.Victoria = Ui.Text("Victoria", panel.transform).gameObject;
            panel.Derrota = Ui.Text("Derrota", panel.transform).gameObject;
            panel.Desconectado = Ui.Text("Desconectado", panel.transform).gameObject;
            panel.botones = Scenes.Build.Child("Botones", panel.transform);
            // The table gets two row templates: a team row and a hero row.
            var table = panel.panelStadistics = Scenes.Build.Object<Game_PanelStadistics>("Tabla", panel.transform);
            table.itenEquipo_prefab = Scenes.Build.Object<PanelStadistic_ItenEquipo>("Equipo", table.transform);
            table.itenEquipo_prefab.text_equipo = Ui.Text("Nombre", table.itenEquipo_prefab.transform);
            table.itenEquipo_prefab.img_fondo = table.itenEquipo_prefab.gameObject.AddComponent<Image>();
            var hero = table.itenHero_prefab = Scenes.Build.Object<PanelStadistic_ItenHero>("Heroe", table.transform);
            hero.UiRanuraDB = hero.gameObject.AddComponent<UIRunasDB>();
            hero.escudo = Ui.Image("Escudo", hero.transform);
            hero.runa = Ui.Image("Runa", hero.transform);
            hero.img_fondoName = Ui.Image("FondoNombre", hero.transform);
            hero.img_fondoData = Ui.Image("FondoDatos", hero.transform);
            // The disconnected marker is kept as a GameObject.
            hero.disconected = Scenes.Build.Child("Desconectado", hero.transform);
            hero.text_name = Ui.Text("Nombre", hero.transform);
            hero.text_kils = Ui.Text("Muertes", hero.transform);
            hero.text_deads = Ui.Text("Caidas", hero.transform);
            return panel;
        }

        /// <summary>A HUD panel shown and hidden by its "_mostrar"/"_ocultar" states.</summary>
        static T Gameplay<T>(string name, Transform canvas) where T : UI_GamePlay
        {
            // canvasGroup is only read with GetComponent, not added here, so it is whatever
            // CanvasGroup the new object already has.
            var panel = Scenes.Build.Object<T>(name, canvas);
            panel.canvasGroup = panel.GetComponent<CanvasGroup>();
            panel.anima = panel.gameObject.AddComponent<Animator>();
            // Both states last 0.3 s; the Animator is added on the line before.
            Ui.Animator(panel.gameObject, "_mostrar", ("_mostrar", 0.3f), ("_ocultar", 0.3f));
            return panel;
        }
    }
}
