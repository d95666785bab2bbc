// The survival map editor "EditorSurvival" (a PC tool no code loads): the camera with its pan and
// zoom, the world (ground, map models, the markers of the open wave and the player's), the mouse and
// key controllers with the move/rotate/delay tools, and the panels: file menu, header and wave
// groups, map settings, hero library, characters and their settings, and the alert dialog. One
// SurvivalConfig is shared by all, as in the scene.
using System.IO;
using Survival;
using SurvivalEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class EditorSurvival
    {
        public static void Build()
        {
            // This path is set before anything else is built: the persistent data folder joined
            // with SurvivalIO.folderStore.
            SurvivalIO.folderPath = Path.Combine(Application.persistentDataPath, SurvivalIO.folderStore);
            var heroDB = StartUp.Create().GetComponent<HeroDB>();
            // A single in-memory SurvivalConfig is created here, and the world, the map settings
            // panel and the file menu all receive this same instance.
            var config = ScriptableObject.CreateInstance<SurvivalConfig>();
            var root = Scenes.Build.Child("Editor", null).transform;
            // The holder is switched off, so the weapon prefabs and hero previews built under it
            // later stay inactive as templates.
            var prefabs = Scenes.Build.Child("Prefabs", root);
            prefabs.SetActive(false);
            // ArmasIA is the weapon list that Data.Apply fills further down, and it is also the
            // fallback weaponDB for heroes that have no weapons.
            var weapons = Scenes.Build.Object<WeaponDB>("ArmasIA", root);

            var camera = Scenes.Build.Object<Camera>("Camara", root);
            // The MainCamera tag lets Unity's Camera.main return this camera.
            camera.gameObject.tag = "MainCamera";
            var zoom = Scenes.Build.Object<CameraGestureScroll>("Zoom", root);
            zoom.v_camera = camera.transform;
            var pan = Scenes.Build.Object<CameraGestureDrag>("Paneo", root);
            pan.v_camera = camera.transform;
            // The pan tool keeps a reference to the zoom tool, and the move tool below gets the
            // same zoom object.
            pan.cameraGestureScroll = zoom;
            var canvas = Ui.Canvas();
            canvas.gameObject.AddComponent<CanvasChangeMode>();
            // This Canvas component is the one passed on to the area selection and to the mouse
            // controller's canvasUI.
            pan.canvas = canvas.GetComponent<Canvas>();

            var world = Scenes.Build.Object<WorldPlatform>("Mundo", root);
            world.survivalConfig = config;
            world.HeroDB = heroDB;
            world.worldSelections = Scenes.Build.Object<WorldSelections>("Selecciones", root);
            // Suelo is the world's BoxCollider ground, and the WorldRegion on it links back to the
            // world.
            world.worldCollider = Scenes.Build.Object<BoxCollider>("Suelo", world.transform).gameObject;
            world.worldCollider.AddComponent<WorldRegion>().worldPlatform = world;
            world.worldContainer = Scenes.Build.Child("Elementos", world.transform);
            // Both calls run the same Marker helper, so the enemy template and the player marker
            // get identical children, each set built separately.
            world.element_prefab = Marker("Enemigo", world);
            world.element_player = Marker("Jugador", world);
            var area = Scenes.Build.Object<AreaSelection>("AreaSelection", canvas);
            area.canvas = pan.canvas;
            // The cast throws InvalidCastException unless the child Build.Child makes here carries
            // a RectTransform.
            area.area = (RectTransform)Scenes.Build.Child("Area", area.transform).transform;
            area.worldPlatform = world;
            world.areaSelection = area;

            var mouse = Scenes.Build.Object<RayMouseInputController>("Raton", root);
            mouse.worldPlatform = world;
            mouse.cameraGestureDrag = pan;
            mouse.canvasUI = pan.canvas;
            var keys = Scenes.Build.Object<KeyInputController>("Teclado", root);
            keys.worldPlatform = world;
            // The move tool, the rotate tool and the group rotate tool all share the world's one
            // WorldSelections.
            keys.moveElements = Scenes.Build.Object<MoveElements>("Mover", root);
            keys.moveElements.worldSelections = world.worldSelections;
            keys.moveElements.cameraGestureScroll = zoom;
            keys.rotateElements = Scenes.Build.Object<RotateElements>("Rotar", root);
            keys.rotateElements.worldSelections = world.worldSelections;
            keys.rotateGroupElements = Scenes.Build.Object<RotateGroupElements>("RotarGrupo", root);
            keys.rotateGroupElements.worldSelections = world.worldSelections;
            // Pivote is a separate child of the editor root, and RotarGrupo uses it as its
            // container.
            keys.rotateGroupElements.container = Scenes.Build.Child("Pivote", root).transform;
            keys.delayEdit = Scenes.Build.Object<DelayEdit>("Retraso", canvas);
            keys.delayEdit.inputDelay = Scenes.Build.Object<TMP_InputField>("Segundos", keys.delayEdit.transform);
            keys.delayEdit.button = Ui.Button("Ok", keys.delayEdit.transform, keys.delayEdit, "Ok");
            Ui.Button("Cancelar", keys.delayEdit.transform, keys.delayEdit, "Hide");
            // The delay editor is built under the canvas with its Ok and Cancel buttons, then
            // hidden until it is used.
            keys.delayEdit.gameObject.SetActive(false);

            var dialog = Scenes.Build.Object<DialogAlert>("DialogAlert", canvas);
            dialog.t_title = Ui.Text("Titulo", dialog.transform);
            dialog.t_message = Scenes.Build.Object<TextMeshProUGUI>("Mensaje", dialog.transform);
            dialog.b_yes = Ui.Button("Si", dialog.transform, dialog, "Yes");
            // Each answer's text is made as a child of its own button, so t_yes and t_no move with
            // b_yes and b_no.
            dialog.t_yes = Ui.Text("Texto", dialog.b_yes.transform);
            dialog.b_no = Ui.Button("No", dialog.transform, dialog, "No");
            dialog.t_no = Ui.Text("Texto", dialog.b_no.transform);

            var settingMap = Scenes.Build.Object<PanelSettingMap>("AjustesMapa", canvas);
            settingMap.survivalConfig = config;
            settingMap.worldPlatform = world;
            Scenes.Build.Fill(settingMap);
            Ui.Button("Ok", settingMap.transform, settingMap, "Ok");
            Ui.Button("Cancelar", settingMap.transform, settingMap, "Cancel");
            // Events needs settingMap, so the map settings panel is built first, and the library
            // is built after characters because it takes the character list.
            var events = Events(canvas, world, settingMap);
            var characters = Characters(canvas, world, heroDB);
            world.listSurvivalCharacters = characters;
            var library = Library(canvas, world, characters);

            // The file menu links to the events, library, characters, world and alert dialog, so
            // it has to be built after all of them.
            var menu = Scenes.Build.Object<OpcionesMap>("Archivo", canvas);
            menu.survivalConfig = config;
            menu.inputPath = Scenes.Build.Object<InputField>("Ruta", menu.transform);
            menu.infoSurvival = Scenes.Build.Object<InfoSurvival>("Info", canvas);
            menu.ListSurvivalEvents = events;
            menu.ListSurvivalInstances = library;
            menu.ListSurvivalCharacters = characters;
            menu.WorldPlatform = world;
            menu.browserLoad = menu.gameObject.AddComponent<BrowserLoadMapSurvival>();
            menu.browserNew = menu.gameObject.AddComponent<BrowserNewMapSurvival>();
            menu.dialogAlert = dialog;
            Ui.Button("Nuevo", menu.transform, menu, "NewMap");
            Ui.Button("Abrir", menu.transform, menu, "OpenMap");
            Ui.Button("Guardar", menu.transform, menu, "SaveMap");
            Ui.Button("Carpeta", menu.transform, menu, "OpenPath");

            // Apply runs only after the whole tree exists, since it throws on a path that is not
            // found under root; the loops below then read world.maps and weapons.weaponList as
            // EditorSurvival.json left them.
            Data.Apply("EditorSurvival", root);
            for (int i = 0; i < world.maps.Length; i++)
            {
                // Each map gets an inactive container under the world named from its id, so idMap
                // 3 gives Mapa3.
                world.maps[i].mapContainer = Scenes.Build.Child("Mapa" + world.maps[i].idMap, world.transform);
                world.maps[i].mapContainer.SetActive(false);
            }
            foreach (var weapon in weapons.weaponList)
            {
                // Each weapon's icon and its template object under the inactive Prefabs holder are
                // both found or named by the weapon's name.
                weapon.icon_1 = Scenes.Build.Sprite(weapon.name);
                weapon.weaponPrefab = Scenes.Build.Child(weapon.name, prefabs.transform);
            }
            foreach (var hero in heroDB.GetAll())
            {
                // A hero with a null weaponDB or an empty weapon list gets ArmasIA, while a
                // non-empty list is kept as it is.
                if (hero.weaponDB == null || hero.weaponDB.weaponList.Length == 0)
                    hero.weaponDB = weapons;
                if (hero.heroPrefab == null)
                {
                    var preview = Scenes.Build.Object<Inventory>(hero.heroName, prefabs.transform);
                    preview.rightHand = Scenes.Build.Child("Mano", preview.transform).transform;
                    hero.heroPrefab = preview.gameObject;
                }
            }
        }

        /// <summary>A marker of the world: its collider, the selection mark, the body the hero preview
        /// goes in, the error body and the floating name with the delay.</summary>
        static ElementLocation Marker(string name, WorldPlatform world)
        {
            var marker = Scenes.Build.Object<ElementLocation>(name, world.transform);
            // Apart from the collider, every part the marker needs is a child object made by the
            // lines below.
            marker.gameObject.AddComponent<BoxCollider>();
            marker.worldPlatform = world;
            marker.selectObj = Selected(marker.transform);
            marker.body = Scenes.Build.Child("Cuerpo", marker.transform);
            marker.bodyErro = Scenes.Build.Child("CuerpoError", marker.transform);
            // The label holds the name and the delay texts, and it links back to its marker
            // through elementLocation.
            marker.elementName = Scenes.Build.Object<ElementName>("Etiqueta", marker.transform);
            marker.elementName.elementLocation = marker;
            marker.elementName.t_name = Scenes.Build.Object<TextMeshPro>("Nombre", marker.elementName.transform);
            marker.elementName.t_delay = Scenes.Build.Object<TextMeshPro>("Retraso", marker.elementName.transform);
            return marker;
        }

        /// <summary>The header fields, the map settings button and the wave groups with their template.</summary>
        static ListSurvivalEvents Events(Transform canvas, WorldPlatform world, PanelSettingMap settingMap)
        {
            var events = Scenes.Build.Object<ListSurvivalEvents>("Eventos", canvas);
            events.worldPlatform = world;
            events.settingMap = settingMap;
            Ui.Button("Ajustes", events.transform, events, "Setting");
            events.container = Scenes.Build.Child("Grupos", events.transform);
            // Grupo is built inside the container as the template that becomes elementPrefab.
            var group = Scenes.Build.Object<ElementEvent>("Grupo", events.container.transform);
            group.listSurvivalEvents = events;
            group.t_number = Scenes.Build.Object<TextMeshProUGUI>("Numero", group.transform);
            group.i_name = Scenes.Build.Object<TMP_InputField>("Nombre", group.transform);
            group.i_delayStart = Scenes.Build.Object<TMP_InputField>("Retraso", group.transform);
            var open = Ui.Button("Abrir", group.transform, group, "Open");
            group.i_open = open.gameObject.AddComponent<Image>();
            // The icons and colorsOpen arrays pair up by index: slot 0 is the abierto sprite with
            // white, and slot 1 is cerrado with gray.
            group.icons = new[] { Scenes.Build.Sprite("abierto"), Scenes.Build.Sprite("cerrado") };
            group.colorsOpen = new[] { Color.white, Color.gray };
            group.up = Ui.Button("Subir", group.transform, group, "Up");
            group.down = Ui.Button("Bajar", group.transform, group, "Down");
            group.b_remove = Ui.Button("Quitar", group.transform, group, "Remove");
            events.elementPrefab = group;
            // The add button sits in the same container as the template and is created after it.
            Ui.Button("Agregar", events.container.transform, events, "AddElement").gameObject.AddComponent<ButtonAdd>();
            return Scenes.Build.Fill(events);
        }

        /// <summary>The map's characters, with their template, and the settings panel of one.</summary>
        static ListSurvivalCharacters Characters(Transform canvas, WorldPlatform world, HeroDB heroDB)
        {
            var list = Scenes.Build.Object<ListSurvivalCharacters>("Personajes", canvas);
            list.worldPlatform = world;
            Ui.Button("Mostrar", list.transform, list, "ToggleShow");
            list.iconHide = Scenes.Build.Child("Icono", list.transform);
            list.scrollView = Scenes.Build.Child("Lista", list.transform);
            list.container = Scenes.Build.Child("Contenido", list.scrollView.transform);
            // Personaje is the template entry inside the scroll content, set as elementPrefab
            // below.
            var element = Scenes.Build.Object<ElementCharacter>("Personaje", list.container.transform);
            element.listSurvivalCharacters = list;
            element.containerBody = Scenes.Build.Child("Cuerpo", element.transform);
            element.selected = Selected(element.transform);
            // The Animator starts in stop and also has a 1-second idleRotate state.
            Ui.Animator(element.gameObject, "stop", ("stop", 0f), ("idleRotate", 1f));
            element.anim = element.GetComponent<Animator>();
            element.i_name = Scenes.Build.Object<TMP_InputField>("Nombre", element.transform);
            Ui.Button("Seleccionar", element.transform, element, "Select");
            Ui.Button("Ajustes", element.transform, element, "Setting");
            Ui.Button("Quitar", element.transform, element, "Remove");
            list.elementPrefab = element;

            var setting = Scenes.Build.Object<PanelSettingInstance>("AjustesPersonaje", canvas);
            setting.titleInstance = Scenes.Build.Object<TitleInstance>("Titulo", setting.transform);
            setting.titleInstance.settingInstance = setting;
            setting.titleInstance.text = Scenes.Build.Object<TextMeshProUGUI>("Texto", setting.titleInstance.transform);
            setting.infoInstance = Scenes.Build.Object<InfoInstance>("Stats", setting.transform);
            setting.infoInstance.settingInstance = setting;
            // Every public field of InfoInstance whose type is InputText or InputSlider gets its
            // own child object named by the field name without its first two characters, so a
            // field i_vida would give vida; fields of any other type are left alone, and a name
            // shorter than two characters makes Substring throw.
            foreach (var f in typeof(InfoInstance).GetFields())
                if (f.FieldType == typeof(InputText))
                {
                    var input = Scenes.Build.Object<InputText>(f.Name.Substring(2), setting.infoInstance.transform);
                    // The field is read from the TMP_InputField on the same object, so it is null
                    // if InputText does not bring one.
                    input.input = input.GetComponent<TMP_InputField>();
                    f.SetValue(setting.infoInstance, input);
                }
                else if (f.FieldType == typeof(InputSlider))
                    f.SetValue(setting.infoInstance, Scenes.Build.Fill(Scenes.Build.Object<InputSlider>(f.Name.Substring(2), setting.infoInstance.transform)));
            setting.weaponSelect = Scenes.Build.Object<WeaponSelect>("Armas", setting.transform);
            setting.weaponSelect.heroDB = heroDB;
            setting.weaponSelect.settingInstance = setting;
            setting.weaponSelect.container = Scenes.Build.Child("Contenido", setting.weaponSelect.transform);
            // Arma is the weapon entry template inside the weapon selector's content, with its
            // icon and selection mark.
            var weapon = Scenes.Build.Object<ElementWeapon>("Arma", setting.weaponSelect.container.transform);
            weapon.weaponSelect = setting.weaponSelect;
            weapon.img = Ui.Image("Icono", weapon.transform);
            weapon.objSelect = Selected(weapon.transform);
            Ui.Button("Elegir", weapon.transform, weapon, "Select");
            setting.weaponSelect.elementPrefab = weapon;
            Ui.Button("Ok", setting.transform, setting, "Ok");
            Ui.Button("Cancelar", setting.transform, setting, "Cancel");
            // The settings panel is built here, but the character list is its only holder.
            list.settingInstance = setting;
            return list;
        }

        /// <summary>The hero library: one entry per AI hero, its template with the add button.</summary>
        static ListSurvivalInstances Library(Transform canvas, WorldPlatform world, ListSurvivalCharacters characters)
        {
            var library = Scenes.Build.Object<ListSurvivalInstances>("Biblioteca", canvas);
            library.worldPlatform = world;
            library.listSurvivalCharacters = characters;
            Ui.Button("Mostrar", library.transform, library, "ToggleShow");
            library.iconHide = Scenes.Build.Child("Icono", library.transform);
            library.scrollView = Scenes.Build.Child("Lista", library.transform);
            library.container = Scenes.Build.Child("Contenido", library.scrollView.transform);
            // This is the library entry template, built the same way as the character entry but
            // with an add button in place of settings.
            var element = Scenes.Build.Object<ElementInstance>("Heroe", library.container.transform);
            element.listSurvivalInstances = library;
            element.containerBody = Scenes.Build.Child("Cuerpo", element.transform);
            element.selected = Selected(element.transform);
            Ui.Animator(element.gameObject, "stop", ("stop", 0f), ("idleRotate", 1f));
            element.anim = element.GetComponent<Animator>();
            // Since a TextMeshProUGUI is assigned, this name is a field that ElementInstance
            // declares, hiding Object.name.
            element.name = Scenes.Build.Object<TextMeshProUGUI>("Nombre", element.transform);
            element.b_add = Ui.Button("Agregar", element.transform, element, "Add");
            library.elementPrefab = element;
            return library;
        }

        /// <summary>The mark a selected entry shows.</summary>
        static GameObject Selected(Transform parent)
        {
            // The markers, the character entries and the weapon entries all use this same
            // selection image and sprite.
            var mark = Ui.Image("Seleccionado", parent);
            mark.sprite = Scenes.Build.Sprite("seleccionado");
            return mark.gameObject;
        }
    }
}
