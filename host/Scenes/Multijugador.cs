// The multiplayer lobby "Multijugador": MultiPlayer_PanelController with its panels (Create/Join,
// the match setup, the list of matches found with the join by IP keypad, the lobby of a match with
// its slots), the connecting overlay, the countdown, the reward popup, the broadcast log and the
// lobby manager of TypeNet Battle.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the whole lobby scene in code; only the match lobby is networked, through the
    /// ActionNetManager that Net.Build creates for the Battle configuration.
    /// </summary>
    public static class Multijugador
    {
        /// <summary>
        /// Order matters: the MapDB and the StartUp HeroDB are created first because the panels
        /// below take references to them, and Data.Apply runs last, once the whole canvas hierarchy
        /// exists.
        /// </summary>
        public static void Build()
        {
            // The StartUp object is kept for its HeroDB component, which the lobby panel needs for
            // hero icons.
            var startUp = StartUp.Create();
            // Passes this scene's own name, so the manager's GestorSceneLobby records
            // "Multijugador" as the lobby scene.
            Net.Build(TypeNetworkConfig.Battle, "Multijugador");
            // A MapDB on its own GameObject, filled from data; the same instance is shared by the
            // setup panel and the join view.
            var mapDB = Data.Load("MapDB", new GameObject("MapDB").AddComponent<MapDB>());
            // Each multiplayer map gets its image from a sprite named exactly like the map, so a
            // map whose Name has no matching sprite gets whatever Scenes.Build.Sprite returns for
            // a missing name.
            foreach (var map in mapDB.GetWorldMultiplayer().maps)
                map.img_map = Scenes.Build.Sprite(map.Name);

            // All lobby UI hangs from this one canvas; the controller and its panels are children
            // of the "Lobby" object.
            var canvas = Ui.Canvas();
            // The controller is the hub: every panel below is stored in one of its fields and
            // several buttons call its methods by name.
            var controller = Scenes.Build.Object<MultiPlayer_PanelController>("Lobby", canvas);
            // The first panel, with Create, Join and Back, as a plain child object with no script
            // of its own.
            controller.panel_CreateUnirse = Scenes.Build.Child("CreateUnirse", controller.transform);
            // Crear calls the controller's GoSelectMapa; the ButtonCrear added to it holds a
            // reference back to that same button.
            var crear = Ui.Button("Crear", controller.panel_CreateUnirse.transform, controller, "GoSelectMapa");
            crear.gameObject.AddComponent<ButtonCrear>().b_create = crear;
            // Unirse calls the controller's Listener method.
            Ui.Button("Unirse", controller.panel_CreateUnirse.transform, controller, "Listener");
            // The last argument of Ui.Button is handed to back; this panel passes -1, the setup
            // panel 3 and the join panel 0.
            Ui.Button("Atras", controller.panel_CreateUnirse.transform, controller, "back", -1);
            // The controller keeps the setup panel as a GameObject, not as its Panel_SelectorMapa
            // component.
            controller.panel_SelectMapa = SelectorMapa(controller, mapDB).gameObject;
            // The connecting overlay sits on the canvas, not under the controller, and is built
            // before the join panel because the join view keeps a reference to it.
            var conectando = Conectando(canvas);
            controller.panel_Unirse = Unirse(controller, mapDB, conectando);
            // The lobby panel takes the HeroDB of the StartUp object created above.
            controller.panel_PartidaCreada = PartidaCreada(controller, startUp.GetComponent<HeroDB>());
            // The broadcast log and the reward popup are canvas children stored on the controller;
            // Broadcasts already hides the log itself.
            controller.listBroad = Broadcasts(canvas);
            controller.rewardPopup = Reward(canvas);
            // The four controller panels all start hidden; the overlay, the popup and the
            // countdown are not in this list.
            foreach (var panel in new[] { controller.panel_CreateUnirse, controller.panel_SelectMapa, controller.panel_Unirse.gameObject, controller.panel_PartidaCreada.gameObject })
                panel.SetActive(false);

            // The countdown is the same one the adventure scene builds, placed on this canvas.
            Aventura.Contador(canvas);
            Ui.Transicion(canvas);
            // Values for the objects built above come from the "Multijugador" data, applied to the
            // canvas subtree.
            Data.Apply("Multijugador", canvas);
        }

        /// <summary>The match setup: a Selector_Drop a choice (map, mode, players, victory, its count,
        /// bet), the map's image and the Create button.</summary>
        static Panel_SelectorMapa SelectorMapa(MultiPlayer_PanelController controller, MapDB mapDB)
        {
            // The selector points back to the controller and to the shared MapDB; its Create
            // button calls its own CreatePartida, while Back calls the controller.
            var selector = Scenes.Build.Object<Panel_SelectorMapa>("SelectorMapa", controller.transform);
            selector.panelController = controller;
            selector.map_db = mapDB;
            selector.icon_mapa = Ui.Image("ImagenMapa", selector.transform);
            // Six dropdowns, each wrapped in a Selector_Drop; the field they fill decides which
            // setting each one edits.
            selector.name_map = Drop("Mapa", selector.transform);
            selector.modo_juego = Drop("Modo", selector.transform);
            selector.modo_clients = Drop("Jugadores", selector.transform);
            selector.modo_victory = Drop("Victoria", selector.transform);
            selector.count_data = Drop("Cantidad", selector.transform);
            selector.bet_honor = Drop("Apuesta", selector.transform);
            Ui.Button("CrearPartida", selector.transform, selector, "CreatePartida");
            // Back from setup passes 3 to the controller's back.
            Ui.Button("Atras", selector.transform, controller, "back", 3);
            return selector;
        }

        /// <summary>
        /// Builds a named Selector_Drop and adds the UI Dropdown it drives to the same GameObject.
        /// </summary>
        static Selector_Drop Drop(string name, Transform parent)
        {
            var drop = Scenes.Build.Object<Selector_Drop>(name, parent);
            drop.drop = drop.gameObject.AddComponent<Dropdown>();
            return drop;
        }

        /// <summary>The join panel: the list of matches heard (a button template), the selected
        /// match's details with its player icons and Join button, the wager popup and the join by IP
        /// (four octet fields and the keypad).</summary>
        static Panel_UnirsePartida Unirse(MultiPlayer_PanelController controller, MapDB mapDB, Panel_Conectando conectando)
        {
            // The honor popup is built first because both the join panel and the select view keep
            // the same instance.
            var unirse = Scenes.Build.Object<Panel_UnirsePartida>("UnirsePartida", controller.transform);
            var popup = Ui.Panel<PopupHonor>("PopupHonor", unirse.transform);
            popup.t_count = Ui.Text("Apuesta", popup.transform);
            // Entrar and Cancelar call the popup's own Entrar and Hide; the popup keeps the Entrar
            // button and the "Insuficiente" text as GameObjects.
            popup.b_entrar = Ui.Button("Entrar", popup.transform, popup, "Entrar").gameObject;
            popup.t_insuficiente = Ui.Text("Insuficiente", popup.transform).gameObject;
            Ui.Button("Cancelar", popup.transform, popup, "Hide");
            unirse.popupHonor = popup;

            // The select view shows the chosen match; its Join button calls its own connectClient
            // and it can reach the connecting overlay and the popup.
            var view = Scenes.Build.Object<PartidaSelectView>("PartidaSelectView", unirse.transform);
            view.popupHonor = popup;
            view.map_db = mapDB;
            view.panel_unirse = unirse;
            view.panelConectando = conectando;
            view.img_modo_partida = Ui.Image("ImagenMapa", view.transform);
            view.t_name_mapa = Ui.Text("Mapa", view.transform);
            view.t_modo_game = Ui.Text("Modo", view.transform);
            view.t_cantidad = Ui.Text("Jugadores", view.transform);
            view.t_victoria = Ui.Text("Victoria", view.transform);
            view.b_join = Ui.Button("Unirse", view.transform, view, "connectClient");
            view.i_join = Ui.Image("IconoUnirse", view.transform);
            // The view picks from this array by index: 0 is "Sin apuesta", 1 is "Con apuesta".
            view.joinState = new[] { Scenes.Build.Sprite("Sin apuesta"), Scenes.Build.Sprite("Con apuesta") };
            view.clientView = Scenes.Build.Object<PartidaClientsView>("Clientes", view.transform);
            view.clientView.activo = Scenes.Build.Sprite("Jugador");
            view.clientView.desactivo = Scenes.Build.Sprite("Libre");
            // Six player icons, all named "Cliente", each showing the "Jugador" or "Libre" sprite
            // assigned just above.
            view.clientView.image = Enumerable.Range(0, 6).Select(i => Ui.Image("Cliente", view.clientView.transform)).ToArray();

            var lista = Scenes.Build.Object<ListaPartidaCreada>("ListaPartidaCreada", unirse.transform);
            // Listed matches go into "Listado", which must be a RectTransform; the explicit cast
            // throws InvalidCastException otherwise.
            lista.listado = (RectTransform)Scenes.Build.Child("Listado", lista.transform).transform;
            // The match button template sits directly under the list, beside Listado; a click
            // calls the list's selectPartida with that button as argument.
            var boton = Scenes.Build.Object<ButtonPartidaCreada>("Partida", lista.transform);
            boton.name_partida = Ui.Text("Nombre", boton.transform);
            boton.img_partida = boton.gameObject.AddComponent<Image>();
            boton.sprite_select = Scenes.Build.Sprite("Elegida");
            boton.sprite_deselect = Scenes.Build.Sprite("No elegida");
            boton.partidaSelectView = view;
            Ui.Listen(boton.gameObject.AddComponent<Button>().onClick, lista, "selectPartida", boton);
            lista.boton_prefab = boton;

            // Join by IP lives under the join panel and reaches the select view for connecting.
            IpContend(unirse.transform, view);
            // Back from the join panel passes 0 to the controller's back.
            Ui.Button("Atras", unirse.transform, controller, "back", 0);
            return unirse;
        }

        /// <summary>Join by IP: four octet fields (a click selects one), the keypad (key 1 and the
        /// generated keys 2-9 are wired by the script; 0, delete and next are wired here) and
        /// Connect.</summary>
        static void IpContend(Transform parent, PartidaSelectView view)
        {
            // The IP panel keeps the four octet inputs, the keypad and the select view; Conectar
            // calls its own Connect.
            var ip = Scenes.Build.Object<Panel_IP_Contend>("IP", parent);
            ip.partidaSelectView = view;
            ip.fondo = Scenes.Build.Child("Fondo", ip.transform);
            ip.list_c = new Imput_Num_IP[4];
            // Each octet field gets both an InputField and a Button; clicking field i calls
            // selectIpSegment with i, from 0 to 3.
            for (int i = 0; i < 4; i++)
            {
                ip.list_c[i] = Scenes.Build.Object<Imput_Num_IP>("Octeto" + i, ip.transform);
                ip.list_c[i].i = ip.list_c[i].gameObject.AddComponent<InputField>();
                Ui.Listen(ip.list_c[i].gameObject.AddComponent<Button>().onClick, ip, "selectIpSegment", i);
            }
            // Only the first octet field is flagged as the first number.
            ip.list_c[0].isFirtNumber = true;

            // The keypad reports keys to the IP panel through ip_controller.
            var teclado = Scenes.Build.Object<Panel_Ip_Teclado>("Teclado", ip.transform);
            teclado.ip_controller = ip;
            teclado.num = Key("Tecla1", teclado.transform, "1");
            // Keys are numbered from 2 with n % 10 as name and label; with a cantidad of 9, for
            // example, n runs 2 to 10 and 10 becomes "Tecla0" labelled "0".
            teclado.generados = Enumerable.Range(2, teclado.cantidad).Select(n => Key("Tecla" + n % 10, teclado.transform, n % 10 + "")).ToList();
            // Delete and Next call presKey with 11 and 12, outside the 0–9 range of digit labels.
            Ui.Listen(Ui.Button("Borrar", teclado.transform).onClick, teclado, "presKey", 11);
            Ui.Listen(Ui.Button("Siguiente", teclado.transform).onClick, teclado, "presKey", 12);
            // Both keypad clips last 0.3 s; only the end of teclado_hide fires desactivar.
            var controller = Ui.Animator(teclado.gameObject, "teclado_show", ("teclado_show", 0.3f), ("teclado_hide", 0.3f));
            controller.Find("teclado_hide").AddEvent(0.3f, "desactivar");
            // Read after Ui.Animator so it picks up the Animator now on the keypad object.
            teclado.anima = teclado.GetComponent<Animator>();
            ip.ip_teclado = teclado;
            Ui.Button("Conectar", ip.transform, ip, "Connect");
        }

        /// <summary>
        /// A keypad key: a Button on the object and a "Numero" text child whose text is the given
        /// label.
        /// </summary>
        static Button_Num_Teclado Key(string name, Transform parent, string label)
        {
            var key = Scenes.Build.Object<Button_Num_Teclado>(name, parent);
            key.but = key.gameObject.AddComponent<Button>();
            key.num = Ui.Text("Numero", key.transform);
            key.num.text = label;
            return key;
        }

        /// <summary>The lobby of a match: its name, a slot container a mode (slot templates left and
        /// right, the teams' shares), Start, the honor at stake, the host's address and Back.</summary>
        static Panel_PartidaCreada PartidaCreada(MultiPlayer_PanelController controller, HeroDB heroDB)
        {
            // The lobby panel reaches the controller, the HeroDB and, through modos, both slot
            // layouts.
            var partida = Scenes.Build.Object<Panel_PartidaCreada>("PartidaCreada", controller.transform);
            partida.controlPanels = controller;
            partida.HeroDB = heroDB;
            partida.iconoNull = Scenes.Build.Sprite("Sin heroe");
            partida.uiRunasDB = partida.gameObject.AddComponent<UIRunasDB>();
            // Six shield and six rune sprites, indexed 0 to 5, named "Escudo 0".."Escudo 5" and
            // "Runa 0".."Runa 5".
            partida.uiRunasDB.escudo.icono_equipo = Enumerable.Range(0, 6).Select(i => Scenes.Build.Sprite("Escudo " + i)).ToArray();
            partida.uiRunasDB.letra.icono_equipo = Enumerable.Range(0, 6).Select(i => Scenes.Build.Sprite("Runa " + i)).ToArray();
            partida.texto_PartidaCreada = Ui.Text("Nombre", partida.transform);
            // Index 0 is the free-for-all container, index 1 the teams container.
            partida.modos = new[] { Contenedor("Todos", partida), Contenedor("Equipos", partida) };

            var comenzar = Scenes.Build.Object<ButtonComenzar>("Comenzar", partida.transform);
            comenzar.panel_partida_creada = partida;
            // The visible button lives inside ButtonComenzar but calls the panel's ComenzarConteo,
            // not a method of ButtonComenzar.
            comenzar.b_comenzar = Ui.Button("Comenzar", comenzar.transform, partida, "ComenzarConteo");
            partida.b_comenzar = comenzar;
            partida.amountHonor = Scenes.Build.Object<AmountHonor>("HonorEnJuego", partida.transform);
            partida.amountHonor.honorCount = Ui.Text("Cantidad", partida.amountHonor.transform);

            // The host address, one text per octet under "Direccion"; MostrarIP calls showAndHide.
            var showIp = Scenes.Build.Object<Panel_Show_Ip>("MiIP", partida.transform);
            showIp.ip_go = Scenes.Build.Child("Direccion", showIp.transform);
            showIp.t_i0 = Ui.Text("Octeto0", showIp.ip_go.transform);
            showIp.t_i1 = Ui.Text("Octeto1", showIp.ip_go.transform);
            showIp.t_i2 = Ui.Text("Octeto2", showIp.ip_go.transform);
            showIp.t_i3 = Ui.Text("Octeto3", showIp.ip_go.transform);
            // Only an idle state is created here, with no clip length.
            Ui.Animator(showIp.gameObject, "idle", ("idle", 0f));
            showIp.anima = showIp.GetComponent<Animator>();
            Ui.Button("MostrarIP", showIp.transform, showIp, "showAndHide");
            // This Back calls the panel's own back with no argument, unlike the controller's back.
            Ui.Button("Atras", partida.transform, partida, "back");
            return partida;
        }

        /// <summary>
        /// Each layout has its own left and right slot templates, grouped under "Ranuras", and a
        /// pair of team share texts.
        /// </summary>
        static ContenedorRanuras Contenedor(string name, Panel_PartidaCreada partida)
        {
            var contenedor = Scenes.Build.Object<ContenedorRanuras>(name, partida.transform);
            contenedor.partidaCreada = partida;
            var ranuras = Scenes.Build.Child("Ranuras", contenedor.transform).transform;
            contenedor.partida_ranura_prefab_L = Ranura("RanuraIzq", ranuras, partida);
            contenedor.partida_ranura_prefab_R = Ranura("RanuraDer", ranuras, partida);
            var porcent = Scenes.Build.Object<Partida_Porcent>("Porcentaje", contenedor.transform);
            porcent.contenedorRanuras = contenedor;
            porcent.text_exquip_1 = Ui.Text("Equipo1", porcent.transform);
            porcent.text_exquip_2 = Ui.Text("Equipo2", porcent.transform);
            return contenedor;
        }

        /// <summary>A slot template: clicking it moves the own player there; the player's hero icon,
        /// hero name, nick and level, and the button that kicks a remote player.</summary>
        static Partida_Ranura Ranura(string name, Transform parent, Panel_PartidaCreada partida)
        {
            // A slot reaches the lobby panel directly; the slot object must carry a RectTransform
            // for the cast on the next line.
            var ranura = Scenes.Build.Object<Partida_Ranura>(name, parent);
            ranura.panel_partidaCreada = partida;
            ranura.rt_base = (RectTransform)ranura.transform;
            ranura.b_ranura = ranura.gameObject.AddComponent<Button>();
            // Clicking anywhere on the slot calls moveToThisRanura.
            Ui.Listen(ranura.b_ranura.onClick, ranura, "moveToThisRanura");
            ranura.img_ranura = Ui.Image("Fondo", ranura.transform);
            ranura.img_escudo = Ui.Image("Escudo", ranura.transform);
            ranura.img_gema = Ui.Image("Gema", ranura.transform);
            // The hero image and the three texts go under "Contenido", a separate RectTransform
            // from the slot base.
            ranura.rt_contend = (RectTransform)Scenes.Build.Child("Contenido", ranura.transform).transform;
            ranura.img_jugador = Ui.Image("Heroe", ranura.rt_contend);
            ranura.t_hero = Ui.Text("NombreHeroe", ranura.rt_contend);
            ranura.t_nick = Ui.Text("Nick", ranura.rt_contend);
            ranura.t_level = Ui.Text("Nivel", ranura.rt_contend);
            // The kick button calls DesconectarPlayer; the slot keeps it as a GameObject in
            // cerrar.
            ranura.cerrar = Ui.Button("Expulsar", ranura.transform, ranura, "DesconectarPlayer").gameObject;
            return ranura;
        }

        /// <summary>The overlay while a join is pending, with Cancel.</summary>
        static Panel_Conectando Conectando(Transform canvas)
        {
            // The message is kept as a GameObject; Cancel calls the overlay's Cancelar.
            var conectando = Scenes.Build.Object<Panel_Conectando>("Conectando", canvas);
            conectando.conectando = Ui.Text("Mensaje", conectando.transform).gameObject;
            conectando.b_back = Ui.Button("Cancelar", conectando.transform, conectando, "Cancelar").gameObject;
            // Cancel starts hidden.
            conectando.b_back.SetActive(false);
            return conectando;
        }

        /// <summary>The broadcast log (a debug panel, hidden) with its line template.</summary>
        static ListBroadCast Broadcasts(Transform canvas)
        {
            // Lines go under "Lineas"; the template text sits beside it and stays hidden.
            var list = Scenes.Build.Object<ListBroadCast>("ListBroadCast", canvas);
            list.conted = (RectTransform)Scenes.Build.Child("Lineas", list.transform).transform;
            list.textoPrefab = Ui.Text("Linea", list.transform);
            list.textoPrefab.gameObject.SetActive(false);
            // The whole log starts hidden.
            list.gameObject.SetActive(false);
            return list;
        }

        /// <summary>The popup of the honor won or lost: "hide" ends in EndAnim.</summary>
        static Murtiplayer.MultiplayerRewardPopup Reward(Transform canvas)
        {
            // Title and honor texts sit under "Contenido"; the AudioSource is added to the popup
            // object.
            var popup = Scenes.Build.Object<Murtiplayer.MultiplayerRewardPopup>("RewardPopup", canvas);
            popup.container = Scenes.Build.Child("Contenido", popup.transform);
            popup.t_topic = Ui.Text("Titulo", popup.container.transform);
            popup.t_honor = Ui.Text("Honor", popup.container.transform);
            popup.audio = popup.gameObject.AddComponent<AudioSource>();
            // show and hide last 0.3 s each; only the end of hide calls EndAnim.
            var controller = Ui.Animator(popup.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f));
            controller.Find("hide").AddEvent(0.3f, "EndAnim");
            popup.anim = popup.GetComponent<Animator>();
            // Cerrar calls the popup's Hide.
            Ui.Button("Cerrar", popup.transform, popup, "Hide");
            return popup;
        }
    }
}
