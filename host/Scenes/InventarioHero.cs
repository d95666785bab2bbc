// The hero inventory "InventarioHero": the hero list with a preview a hero, buying a hero, the item
// list, the stats chart and description, the skill slots with their picker, the top bar, the panel
// for missing resources and the full-screen fade. Muestra builds the hero preview, which the
// training scene holds too.
using System.Reflection;
using DataGame;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the whole hero inventory scene in one pass. It starts from the startup object's
    /// databases, then creates a canvas, the preview and the panels, and links them by writing each
    /// reference into the other side's public fields, so several controllers share one instance of
    /// each panel. Button clicks are wired by method name through Ui.Button and Ui.Listen, so those
    /// strings must match methods on the target components. The item and hero lists get template
    /// children to clone. The scene's data is applied to the canvas last, once every named child it
    /// could reach exists.
    /// </summary>
    public static class InventarioHero
    {
        public static void Build()
        {
            // Both databases come from this one startup object and are handed to every panel
            // below, so all panels read the same HeroDB and StatsDB instances.
            var startUp = StartUp.Create();
            var heroDB = startUp.GetComponent<HeroDB>();
            var statsDB = startUp.GetComponent<StatsDB>();
            new GameObject("DataDeamon").AddComponent<DataDeamon>();
            var canvas = Ui.Canvas();
            var topBar = ScenaPrincipal.TopBar(canvas, heroDB);
            var muestra = Muestra(startUp);
            // Muestra points muestraRotate at the hero stage, so a drag on this full-canvas area
            // turns whichever hero model sits on that stage.
            Ui.Drag("Arrastre", canvas, muestra.muestraRotate);
            var select = Scenes.Build.Object<HeroSelectController>("HeroSelectController", canvas);
            // The third argument is the component and the string is its method, so renaming
            // ClickInventario, ClickHabilidad, GoTalent or back on HeroSelectController breaks
            // these buttons.
            select.b_hero_i = Ui.Button("Inventario", canvas, select, "ClickInventario");
            select.b_hero_h = Ui.Button("Habilidades", canvas, select, "ClickHabilidad");
            // Kept in a local because the hero list needs the Talentos button's GameObject further
            // down.
            var talento = Ui.Button("Talentos", canvas, select, "GoTalent");
            Ui.Button("Atras", canvas, select, "back");

            // The chained assignment stores the same panel in the select controller and in the
            // local used to fill it.
            var descripcion = select.heroDescripcionController = Ui.Panel<HeroDescripcionController>("Descripcion", canvas);
            descripcion.heroDB = heroDB;
            descripcion.statsDB = statsDB;
            descripcion.name_hero = Ui.Text("Nombre", descripcion.transform);
            // This label is parented to the Habilidades button rather than to the description
            // panel, so the description controller holds a text that lives on another control.
            descripcion.button_text = Ui.Text("Texto", select.b_hero_h.transform);
            descripcion.t_description = Scenes.Build.Object<CompDescription>("Texto", descripcion.transform);
            // The CompDescription object is created bare, and its Text is added to that same
            // GameObject afterwards.
            descripcion.t_description.t_descripcion = descripcion.t_description.gameObject.AddComponent<Text>();
            descripcion.inventarioGrafic = Grafico(descripcion.transform);

            var habilidades = select.heroHabilidadController = Ui.Panel<HeroHabilidadController>("Habilidades", canvas);
            habilidades.db_hero = heroDB;
            habilidades.img_base = Scenes.Build.Sprite("espacio");
            // The backdrop is one object referenced from three places: the select controller, the
            // skill controller and the local.
            var fondo = select.heroHabilidadFondoIntermedio = habilidades.heroHabilidadFondoIntermedio = Scenes.Build.Object<HeroHabilidadFondoIntermedio>("Fondo", canvas);
            fondo.cg = fondo.gameObject.AddComponent<CanvasGroup>();
            // The hide clip lasts 0.3 s and its event is placed at 0.3 s, so EndAnimator fires
            // exactly when the hide animation ends; a longer hide clip would need the event time
            // moved with it.
            Ui.Animator(fondo.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f)).Find("hide").AddEvent(0.3f, "EndAnimator");
            fondo.anima = fondo.GetComponent<Animator>();
            var todas = habilidades.heroTodasHabilidades = Ui.Panel<HeroTodasHabilidades>("TodasHabilidades", canvas);
            todas.flecha = (RectTransform)Scenes.Build.Child("Flecha", todas.transform).transform;
            // Three choice buttons in the picker, Habilidad0 to Habilidad2, each calling
            // SelectHabilidad on its own HeroHabilidadButton.
            todas.b_habilidades = new HeroHabilidadButton[3];
            for (int i = 0; i < todas.b_habilidades.Length; i++)
            {
                var b = todas.b_habilidades[i] = Scenes.Build.Object<HeroHabilidadButton>("Habilidad" + i, todas.transform);
                b.button = Ui.Button("Elegir", b.transform, b, "SelectHabilidad");
                b.equipado = Ui.Image("Equipada", b.transform).gameObject;
                b.equipado.GetComponent<Image>().sprite = Scenes.Build.Sprite("equipada");
                b.locked = Ui.Image("Bloqueada", b.transform).gameObject;
                b.locked.GetComponent<Image>().sprite = Scenes.Build.Sprite("candado");
                Scenes.Build.Fill(b);
            }
            var cerrar = Ui.Button("Cerrar", todas.transform, todas, "Hide");
            // One click runs both handlers: the picker hides itself and the dimmed backdrop hides
            // too.
            Ui.Listen(cerrar.onClick, fondo, "Hide");
            // Three equip slots, each a Button GameObject carrying a HeroHabilidadSlot whose
            // onClick calls that slot's HabilidadSelect.
            habilidades.slots = new HeroHabilidadSlot[3];
            for (int i = 0; i < habilidades.slots.Length; i++)
            {
                var slot = habilidades.slots[i] = Ui.Button("Slot" + i, habilidades.transform).gameObject.AddComponent<HeroHabilidadSlot>();
                Ui.Listen(slot.GetComponent<Button>().onClick, slot, "HabilidadSelect");
                // Back-reference so each slot can reach the controller that owns all three slots.
                slot.heroHabilidadController = habilidades;
                slot.t_button = Ui.Text("Etiqueta", slot.transform);
                slot.img_button = Ui.Image("Icono", slot.transform);
                slot.img_select = Ui.Image("Seleccion", slot.transform);
                slot.img_select.sprite = Scenes.Build.Sprite("seleccion");
                slot.t_empty = Ui.Text("Vacio", slot.transform);
                slot.t_name = Ui.Text("Nombre", slot.transform);
                // Energia and Enfriamiento sit under this child, so deactivating it hides both at
                // once.
                slot.h_caracteristicas = Scenes.Build.Child("Caracteristicas", slot.transform);
                slot.t_energia = Ui.Text("Energia", slot.h_caracteristicas.transform);
                slot.t_coldown = Ui.Text("Enfriamiento", slot.h_caracteristicas.transform);
            }

            var items = select.armaListController = Ui.Panel<ItemsListController>("ListaItems", canvas);
            items.heroMuestra = muestra;
            items.db_hero = heroDB;
            items.db_stats = statsDB;
            items.heroDescripcionController = descripcion;
            // This label lives on the Inventario button, and the hero list receives it as
            // text_inventario below.
            items.button_text = Ui.Text("Texto", select.b_hero_i.transform);
            items.contend = (RectTransform)Scenes.Build.Child("Contenido", items.transform).transform;
            // The three item templates sit inside the content area but are deactivated by Item, so
            // they do not show as entries themselves.
            items.weaponListItem_prefab = Item<WeaponListItem>("Arma", items.contend);
            items.ringListItem_prefab = Item<RingListItem>("Anillo", items.contend);
            items.neckListItem_prefab = Item<NeckListItem>("Collar", items.contend);

            // The hero list is shared by the select controller and the item list, and it receives
            // references to nearly every other panel.
            var list = select.heroListController = items.heroListController = Ui.Panel<HeroListController>("ListaHeroes", canvas);
            list.db_hero = heroDB;
            list.db_stats = statsDB;
            list.heroLocalView = topBar;
            list.heroSelectController = select;
            list.armasListController = items;
            list.heroMuestraController = muestra;
            list.heroDescripcionController = descripcion;
            list.heroHabilidadController = habilidades;
            list.button_inventario = select.b_hero_i;
            list.button_habilidades = select.b_hero_h;
            list.text_inventario = items.button_text;
            list.button_talento = talento.gameObject;
            // The Bloqueado child groups the price text and the Comprar button, which calls
            // ComprarHeroSelect on the list.
            list.comp_bloqueado = Scenes.Build.Child("Bloqueado", list.transform);
            list.text_price = Ui.Text("Precio", list.comp_bloqueado.transform);
            Ui.Button("Comprar", list.comp_bloqueado.transform, list, "ComprarHeroSelect");
            var scroll = list.scrollTool = Scenes.Build.Object<ScrollTool>("Scroll", list.transform);
            scroll.scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
            // The scroll content carries a GridLayoutGroup, so hero icons added under list.contend
            // are laid out as a grid.
            scroll.content = Scenes.Build.Object<GridLayoutGroup>("Contenido", scroll.transform);
            list.contend = (RectTransform)scroll.content.transform;
            // The hero icon template is a button whose click calls OnClick on its HeroListItem,
            // with an icon image and a frame on top.
            var icon = list.icon_prefab = Ui.Button("Heroe", list.contend).gameObject.AddComponent<HeroListItem>();
            Ui.Listen(icon.GetComponent<Button>().onClick, icon, "OnClick");
            icon.img = Ui.Image("Icono", icon.transform);
            icon.marco = Ui.Image("Marco", icon.transform);
            icon.marco.sprite = Scenes.Build.Sprite("marco");

            list.recursoInsuficiente = ScenaPrincipal.Insuficiente(canvas);
            Ui.Transicion(canvas);
            // Runs after every child exists, because the scene data is applied to the finished
            // canvas.
            Data.Apply("InventarioHero", canvas);
        }

        /// <summary>An item of the item list (a template the list clones): its button, icon, frame
        /// and equipped mark.</summary>
        static T Item<T>(string name, Transform contend) where T : ItemsList
        {
            // T is constrained to ItemsList, which is why img, marco and equipado can be set here
            // for weapons, rings and necks alike.
            var item = Ui.Button(name, contend).gameObject.AddComponent<T>();
            Ui.Listen(item.GetComponent<Button>().onClick, item, "OnClick");
            item.img = Ui.Image("Icono", item.transform);
            item.marco = Ui.Image("Marco", item.transform);
            item.marco.sprite = Scenes.Build.Sprite("marco");
            item.equipado = Ui.Image("Equipado", item.transform).gameObject;
            item.equipado.GetComponent<Image>().sprite = Scenes.Build.Sprite("equipado");
            // Deactivated so the template is not rendered or clickable among the entries cloned
            // from it.
            item.gameObject.SetActive(false);
            return item;
        }

        /// <summary>The stats radar chart: a value text, point, edge and axis end a stat (in the
        /// chart's order), and the background rings.</summary>
        static InventarioGrafico_Centro Grafico(Transform parent)
        {
            var grafico = Scenes.Build.Object<InventarioGrafico_Centro>("Grafico", parent);
            grafico.drawCenter = Scenes.Build.Object<InventarioGrafico_DrawCenter>("Fondo", grafico.transform);
            // Three background rings, Anillo0 to Anillo2, under the Fondo drawer.
            grafico.drawCenter.imgs_grap = new RectTransform[3];
            for (int i = 0; i < 3; i++)
                grafico.drawCenter.imgs_grap[i] = (RectTransform)Scenes.Build.Child("Anillo" + i, grafico.drawCenter.transform).transform;
            // This order fixes the index shared by all four arrays below. For example, i = 3 is
            // Energia, so t_values[3], point[3], aristas[3] and destino[3] all belong to Energia;
            // reordering this list reassigns every chart slot.
            string[] stats = { "Vida", "AtaqueMagico", "DefensaMagica", "Energia", "DefensaFisica", "AtaqueFisico" };
            grafico.t_values = new Text[stats.Length];
            grafico.point = new RectTransform[stats.Length];
            grafico.aristas = new RectTransform[stats.Length];
            grafico.destino = new RectTransform[stats.Length];
            for (int i = 0; i < stats.Length; i++)
            {
                // The value Text is named after its stat.
                grafico.t_values[i] = Ui.Text(stats[i], grafico.transform);
                grafico.point[i] = (RectTransform)Scenes.Build.Child("Punto" + i, grafico.transform).transform;
                grafico.aristas[i] = (RectTransform)Scenes.Build.Child("Arista" + i, grafico.transform).transform;
                grafico.destino[i] = (RectTransform)Scenes.Build.Child("Eje" + i, grafico.transform).transform;
            }
            return grafico;
        }

        /// <summary>The hero preview: one model prefab a hero (an Animator, a right hand for the
        /// weapon) kept as an asset, the stage that holds the instances, and the drag rotator.</summary>
        public static HeroMuestraController Muestra(AwakeInit startUp)
        {
            var heroDB = startUp.GetComponent<HeroDB>();
            var controller = Scenes.Build.Object<HeroMuestraController>("HeroMuestraController");
            controller.statsDB = startUp.GetComponent<StatsDB>();
            // Escenario is the stage for the shown hero, and the rotator gets it as the object to
            // turn.
            controller.hero_contend = Scenes.Build.Child("Escenario", controller.transform);
            controller.muestraRotate = Scenes.Build.Object<MuestraRotate>("MuestraRotate", controller.transform);
            controller.muestraRotate.objeto = controller.hero_contend;
            controller.db_hero = Scenes.Build.Object<DB_HeroMuestra>("DB_HeroMuestra", controller.transform);
            // Deactivating the Modelos holder keeps every model prefab created under it out of the
            // visible scene.
            var models = Scenes.Build.Child("Modelos", controller.db_hero.transform);
            models.SetActive(false);
            var entries = new System.Collections.Generic.List<DataHeroMuestra>();
            // One model and one entry per hero, in heroDB.hero order. Each entry pairs the hero's
            // name and idHero with its model and its weapon database.
            foreach (var hero in heroDB.hero)
            {
                var model = Scenes.Build.Object<HeroMuestra>(hero.heroName, models.transform);
                model.rightHand = Scenes.Build.Child("ManoDerecha", model.transform).transform;
                // Two one-second states, idle (the default) and training.
                Ui.Animator(model.gameObject, "idle", ("idle", 1f), ("training", 1f));
                model.anim = model.GetComponent<Animator>();
                entries.Add(new DataHeroMuestra { name = hero.heroName, idHero = hero.idHero, db_hero = model, db_weapon = hero.weaponDB });
            }
            // heroMuestra is a private instance field, so it is set by reflection. If the field is
            // renamed, GetField returns null and this call throws a NullReferenceException.
            typeof(DB_HeroMuestra).GetField("heroMuestra", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller.db_hero, entries.ToArray());
            return controller;
        }
    }
}
