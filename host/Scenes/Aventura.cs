// The adventure menu "Aventura": the hero's top bar, AdventureController with its panels
// (Create/Join, the world carousel, the level map with its details and win popups, the lobby of a
// hosted level), the countdown, the panel for missing food, and the lobby manager of TypeNet
// Adventure.
using System;
using System.Linq;
using Adventure;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Aventura
    {
        public static void Build()
        {
            // Build runs in a fixed order. StartUp comes first because the top bar and the lobby
            // slots read its HeroDB, the networking is set up next, and the data objects are
            // loaded before the UI because the carousel and level map are sized from their worlds.
            // Data.Apply runs last, once every object it can reach under the canvas exists.
            var startUp = StartUp.Create();
            var heroDB = startUp.GetComponent<HeroDB>();
            Net.Build(TypeNetworkConfig.Adventure, "Aventura");
            // Each database gets its own new object and is then handed to Data.Load under its
            // name. AdventureDB is given the loaded MapDB by hand, since nothing else links the
            // two objects.
            var mapDB = Data.Load("MapDB", new GameObject("MapDB").AddComponent<MapDB>());
            var adventureDB = Data.Load("AdventureDB", new GameObject("AdventureDB").AddComponent<AdventureDB>());
            adventureDB.mapDB = mapDB;

            var canvas = Ui.Canvas();
            ScenaPrincipal.TopBar(canvas, heroDB);
            // The four panels are siblings directly under the canvas. The controller holds a
            // reference to each one, and the panels hold references back to it or to their
            // neighbours, which gives the Create/Join, world, level and lobby flow.
            var controller = Scenes.Build.Object<AdventureController>("AdventureController", canvas);
            var createJoin = Scenes.Build.Object<Adventure_CreateJoin>("CreateJoin", canvas);
            var wordSelect = Scenes.Build.Object<Adventure_WordSelect>("WordSelect", canvas);
            var levelSelect = Scenes.Build.Object<Adventure_LevelSelect>("LevelSelect", canvas);
            var createdGame = Scenes.Build.Object<Adventure_CreatedGame>("CreatedGame", canvas);
            controller.CreateJoin = createJoin;
            controller.WordSelect = wordSelect;
            controller.LevelSelect = levelSelect;
            controller.CreatedGame = createdGame;

            createJoin.adventureController = controller;
            createJoin.wordSelect = wordSelect;
            // Each Ui.Button that takes a component and a method name is bound to that method on
            // that component, so the Crear button leads to CreateJoin.GoWordSelect.
            Ui.Button("Crear", createJoin.transform, createJoin, "GoWordSelect");
            createJoin.buttonJoin = Ui.Button("Unirse", createJoin.transform, createJoin, "JoinToAdventure");
            // Ui.Animator returns the controller it builds, not the Animator. The Animator
            // component is therefore read back with GetComponent on the next line.
            Ui.Animator(createJoin.buttonJoin.gameObject, "idle", ("idle", 0f));
            createJoin.animButtonJoin = createJoin.buttonJoin.GetComponent<Animator>();
            Ui.Button("Atras", createJoin.transform, createJoin, "Back");
            // Fill gives Panel_Conectando a fresh child object for each serialized field that is
            // still unassigned, so the panel's code finds non-null references.
            createJoin.panelConectando = Scenes.Build.Fill(Scenes.Build.Object<Panel_Conectando>("Panel_Conectando", createJoin.transform));

            wordSelect.panelback = createJoin;
            wordSelect.levelSelect = levelSelect;
            var carrusel = Scenes.Build.Object<Carrusel.CarruselControllerAdvanced>("Carrusel", wordSelect.transform);
            // The carousel has one child per world in adventureDB.word, numbered from 1, so three
            // worlds give Mundo1, Mundo2 and Mundo3.
            carrusel.items = adventureDB.word.Select((w, i) => Scenes.Build.Child("Mundo" + (i + 1), carrusel.transform)).ToArray();
            foreach (var item in carrusel.items)
                Ui.Text("Nombre", item.transform);
            Ui.Button("Anterior", carrusel.transform, carrusel, "Anterior");
            Ui.Button("Siguiente", carrusel.transform, carrusel, "Siguiente");
            wordSelect.controllerAdvanced = carrusel;
            Ui.Button("Elegir", wordSelect.transform, wordSelect, "GoLevelSelect");
            Ui.Button("Atras", wordSelect.transform, wordSelect, "Back");

            levelSelect.panelback = wordSelect;
            levelSelect.adventureController = controller;
            levelSelect.Tabloide = Tabloide(levelSelect.transform, adventureDB);
            // Detalles must exist before it is assigned to Tabloide.detalles. The
            // missing-resources panel it receives is built by ScenaPrincipal.Insuficiente directly
            // under the canvas, not under the level select.
            levelSelect.Detalles = Detalles(levelSelect, ScenaPrincipal.Insuficiente(canvas));
            levelSelect.Tabloide.detalles = levelSelect.Detalles;
            // The popup is built last because it is parented under the Tabloide and listens on it.
            levelSelect.Tabloide.popup = Popup(levelSelect.Tabloide, adventureDB);
            Ui.Button("Atras", levelSelect.transform, levelSelect, "Back");

            createdGame.adventureController = controller;
            createdGame.iconoNull = Scenes.Build.Sprite("Sin heroe");
            // UIRunasDB is added to the CreatedGame object itself instead of to a child.
            createdGame.uiRunasDB = createdGame.gameObject.AddComponent<UIRunasDB>();
            createdGame.t_PartidaCreada = Ui.Text("Nombre", createdGame.transform);
            // The lobby has exactly two slots, Ranura0 and Ranura1, and both share the StartUp
            // HeroDB.
            createdGame.Ranuras = new[] { Ranura("Ranura0", createdGame, heroDB), Ranura("Ranura1", createdGame, heroDB) };
            createdGame.b_comenzar = Ui.Button("Comenzar", createdGame.transform, createdGame, "ComenzarConteo");
            Ui.Button("Atras", createdGame.transform, createdGame, "Back");

            // The countdown and the transition are built after all the panels, so they come later
            // among the canvas's children.
            Contador(canvas);
            Ui.Transicion(canvas);
            Data.Apply("Aventura", canvas);
        }

        /// <summary>The level map: the scroll, the templates of a node and of an edge (clicking a
        /// node selects it) and the icons of each world and node type.</summary>
        static Adv_Tabloide Tabloide(Transform parent, AdventureDB adventureDB)
        {
            var tabloide = Scenes.Build.Object<Adv_Tabloide>("Tabloide", parent);
            tabloide.adventureDB = adventureDB;
            // Scroll carries both Adv_ScrollView and the ScrollRect it points to. Contenido below
            // it holds Aristas before Nodos, so edges come first among its children.
            tabloide.scrollView = Scenes.Build.Object<Adv_ScrollView>("Scroll", tabloide.transform);
            tabloide.scrollView.scrollView = tabloide.scrollView.gameObject.AddComponent<ScrollRect>();
            tabloide.contentScroll = (RectTransform)Scenes.Build.Child("Contenido", tabloide.scrollView.transform).transform;
            tabloide.contendArista = (RectTransform)Scenes.Build.Child("Aristas", tabloide.contentScroll).transform;
            tabloide.contendNode = (RectTransform)Scenes.Build.Child("Nodos", tabloide.contentScroll).transform;

            // The edge template lives under Aristas. Its "fire" clip lasts 0.5 seconds, with
            // OnStartFire at 0 and OnEndFire at 0.5, which are its first and last moments.
            var arista = Scenes.Build.Object<Adv_Arista>("Arista", tabloide.contendArista);
            var fire = Ui.Animator(arista.gameObject, "idle", ("idle", 0f), ("fire", 0.5f)).Find("fire");
            fire.AddEvent(0f, "OnStartFire");
            fire.AddEvent(0.5f, "OnEndFire");
            arista.anim = arista.GetComponent<Animator>();
            tabloide.aristaPrefab = arista;

            var node = Scenes.Build.Object<Adv_Node>("Nivel", tabloide.contendNode);
            // The click on the node template calls SelectNode on the Tabloide, with the template
            // node as the argument.
            Ui.Listen(node.gameObject.AddComponent<Button>().onClick, tabloide, "SelectNode", node);
            // Each node has a small and a large variant, Pequeno and Grande. Each variant fills
            // its own icon, colour, star image and Animator through the out parameters.
            node.smoll = NodeIcon(node.transform, "Pequeno", out node.smoll_icon, out node.smoll_icon_color, out node.smoll_arums, out node.smoll_anim);
            node.big = NodeIcon(node.transform, "Grande", out node.big_icon, out node.big_icon_color, out node.big_arums, out node.big_anim);
            Ui.Animator(node.gameObject, "gris", ("gris", 0f), ("color", 0.5f));
            node.anim = node.GetComponent<Animator>();
            tabloide.nodePrefab = node;

            var types = (TypeNode[])Enum.GetValues(typeof(TypeNode));
            // For each world there is one IconsNode per TypeNode value, each with two sprites: the
            // coloured one first and the plain one second. A world W with type T gets "W T color"
            // and then "W T".
            tabloide.adv_Icons.iconsWorck = adventureDB.word.Select(w => new IconsWorck
            {
                name = w.name,
                icons = types.Select(t => new IconsNode { type = t, icons = new[] { Scenes.Build.Sprite(w.name + " " + t + " color"), Scenes.Build.Sprite(w.name + " " + t) } }).ToArray()
            }).ToArray();
            // Star sprites are kept per node type and not per world. Each type gets its own fresh
            // array of four.
            tabloide.adv_Icons.arumsWorck = types.Select(t => new ArumsWorck { type = t, arums = Estrellas() }).ToArray();
            return tabloide;
        }

        /// <summary>
        /// The Animator sits on the variant child, not on the node. Node.anim, with its "gris" and
        /// "color" states, is separate from these.
        /// </summary>
        static GameObject NodeIcon(Transform node, string name, out Image icon, out Image color, out Image arums, out Animator anim)
        {
            var go = Scenes.Build.Child(name, node);
            icon = Ui.Image("Icono", go.transform);
            color = Ui.Image("Color", go.transform);
            arums = Ui.Image("Estrellas", go.transform);
            Ui.Animator(go, "idle", ("idle", 0f));
            anim = go.GetComponent<Animator>();
            return go;
        }

        /// <summary>One sprite a star count, 0 to 3.</summary>
        static Sprite[] Estrellas()
        {
            // Range(0, 4) yields 0 to 3, so a level's star count can index the array directly.
            return Enumerable.Range(0, 4).Select(i => Scenes.Build.Sprite("Estrellas " + i)).ToArray();
        }

        /// <summary>The details of the selected level and its Play button.</summary>
        static Adv_Detalles Detalles(Adventure_LevelSelect levelSelect, RecursoInsuficiente recurso)
        {
            var detalles = Scenes.Build.Object<Adv_Detalles>("Detalles", levelSelect.transform);
            detalles.levelSelect = levelSelect;
            detalles.recursoInsuficiente = recurso;
            detalles.namelevel = Ui.Text("Nombre", detalles.transform);
            detalles.img_estrella = Ui.Image("Estrellas", detalles.transform);
            detalles.estrellas = Estrellas();
            // Coins and diamonds each get their own container with a Cantidad text inside, apart
            // from the level's name and the minutes and seconds texts.
            detalles.c_monedas = Scenes.Build.Child("Monedas", detalles.transform);
            detalles.t_monedas = Ui.Text("Cantidad", detalles.c_monedas.transform);
            detalles.c_diamantes = Scenes.Build.Child("Diamantes", detalles.transform);
            detalles.t_diamantes = Ui.Text("Cantidad", detalles.c_diamantes.transform);
            detalles.t_minutos = Ui.Text("Minutos", detalles.transform);
            detalles.t_segundos = Ui.Text("Segundos", detalles.transform);
            // Jugar is bound to Adv_Detalles.CreatePartida.
            detalles.botonJugar = Ui.Button("Jugar", detalles.transform, detalles, "CreatePartida");
            return detalles;
        }

        /// <summary>The win popups: record, stars, world and reward, each ended by its clips' events
        /// (the stars by the end of "show", the others by "hide" after their Cerrar button); their
        /// end runs Adv_Tabloide.EndPopup.</summary>
        static Adv_Popup Popup(Adv_Tabloide tabloide, AdventureDB adventureDB)
        {
            var popup = Scenes.Build.Object<Adv_Popup>("Popup", tabloide.transform);
            popup.tabloide = tabloide;
            // The outer popup's show and hide clips last 0.3 seconds and have no events. Its end
            // comes only through endPopup.
            Ui.Animator(popup.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f));
            popup.anim = popup.GetComponent<Animator>();
            Ui.Listen(popup.endPopup, tabloide, "EndPopup");

            var record = Scenes.Build.Object<Adv_Popup_Record>("Record", popup.transform);
            // The record, world and reward parts pass true and get a Cerrar button. The stars part
            // passes false and throws away the null trigger.
            record.container = PopupPart(record, true, out record.anim, out record.triggerHide);
            record.text = Ui.Text("Tiempo", record.container.transform);
            popup.containerRecord = record;

            var starts = Scenes.Build.Object<Adv_Popup_Starts>("Estrellas", popup.transform);
            starts.container = PopupPart(starts, false, out starts.anim, out _);
            starts.img = Ui.Image("Estrellas", starts.container.transform);
            popup.containerStarts = starts;

            var world = Scenes.Build.Object<Adv_Popup_World>("Mundo", popup.transform);
            world.container = PopupPart(world, true, out world.anim, out world.triggerHide);
            popup.containerWorld = world;

            var info = Scenes.Build.Object<Adv_Popup_Info>("Recompensa", popup.transform);
            info.container = PopupPart(info, true, out info.anim, out info.triggerHide);
            // The reward part is the only one linked back to the popup and to AdventureDB.
            info.popup = popup;
            info.adventureDB = adventureDB;
            info.monedas = Ui.Text("Monedas", info.container.transform);
            info.diamantes = Ui.Text("Diamantes", info.container.transform);
            popup.containerInfo = info;
            return popup;
        }

        /// <summary>A popup part: its hidden container with a title, the Animator whose "show" ends
        /// in OnEndShow and "hide" in OnEndHide, and the hidden Cerrar button calling Hide.</summary>
        static GameObject PopupPart(Component part, bool closes, out Animator anim, out GameObject triggerHide)
        {
            // Each event is placed at 0.5, which is the length of its clip, so OnEndShow and
            // OnEndHide fire as the clip finishes.
            var controller = Ui.Animator(part.gameObject, "idle", ("idle", 0f), ("show", 0.5f), ("hide", 0.5f));
            controller.Find("show").AddEvent(0.5f, "OnEndShow");
            controller.Find("hide").AddEvent(0.5f, "OnEndHide");
            anim = part.GetComponent<Animator>();
            // When closes is false, triggerHide is null and the null-conditional call skips
            // SetActive.
            triggerHide = closes ? Ui.Button("Cerrar", part.transform, part, "Hide").gameObject : null;
            triggerHide?.SetActive(false);
            // The container is added after the Cerrar button, holds a Titulo text, and starts
            // inactive.
            var container = Scenes.Build.Child("Contenido", part.transform);
            Ui.Text("Titulo", container.transform);
            container.SetActive(false);
            return container;
        }

        /// <summary>A lobby slot: the player's hero icon, hero name, nick and level, and the button
        /// that removes a remote player.</summary>
        static Adventure_Ranura Ranura(string name, Adventure_CreatedGame createdGame, HeroDB heroDB)
        {
            var ranura = Scenes.Build.Object<Adventure_Ranura>(name, createdGame.transform);
            ranura.CreatedGame = createdGame;
            ranura.HeroDB = heroDB;
            // The cast holds because Build.Child always creates its object with a RectTransform.
            ranura.rt_base = (RectTransform)ranura.transform;
            // Boton is built without a target component or method, unlike Cerrar below, which is
            // bound to DesconectarPlayer.
            ranura.b_ranura = Ui.Button("Boton", ranura.transform);
            ranura.img_ranura = Ui.Image("Fondo", ranura.transform);
            ranura.img_escudo = Ui.Image("Escudo", ranura.transform);
            ranura.img_gema = Ui.Image("Gema", ranura.transform);
            ranura.rt_contend = (RectTransform)Scenes.Build.Child("Contenido", ranura.transform).transform;
            ranura.img_jugador = Ui.Image("Heroe", ranura.rt_contend);
            ranura.t_hero = Ui.Text("NombreHeroe", ranura.rt_contend);
            ranura.t_nick = Ui.Text("Nick", ranura.rt_contend);
            ranura.t_level = Ui.Text("Nivel", ranura.rt_contend);
            // Only the GameObject of Cerrar is stored, not its Button.
            ranura.cerrar = Ui.Button("Cerrar", ranura.transform, ranura, "DesconectarPlayer").gameObject;
            return ranura;
        }

        /// <summary>The countdown before the match: "start_game" and each "start_game_conteo" end in
        /// the clip event sumar.</summary>
        public static void Contador(Transform canvas)
        {
            var contador = Scenes.Build.Object<PanelStartGameContador>("PanelStartGameContador", canvas);
            // The background and the count text both start inactive.
            contador.fondo = Scenes.Build.Child("Fondo", contador.transform);
            contador.fondo.SetActive(false);
            contador.texto = Ui.Text("Cuenta", contador.transform);
            contador.texto.gameObject.SetActive(false);
            // The initial state is "empty". Both countdown clips last one second and put sumar at
            // 1, their last moment.
            var controller = Ui.Animator(contador.gameObject, "empty", ("empty", 0f), ("start_game", 1f), ("start_game_conteo", 1f));
            controller.Find("start_game").AddEvent(1f, "sumar");
            controller.Find("start_game_conteo").AddEvent(1f, "sumar");
            contador.anima = contador.GetComponent<Animator>();
        }
    }
}
