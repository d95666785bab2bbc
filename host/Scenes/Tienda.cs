// The shop "Tienda" (TiendaController): the top bar, the tabs (Pestanas/Inventario, Items,
// Recursos) and Atras; per tab its list (an element prefab cloned into Contenido) and its
// description panel with a 3D preview (Preview<tab>); the offers' timer and refresh with
// PopupRecargar; the resource packs of data/Tienda.json bought through the SMS path (Sms.Build).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The three tabs follow one pattern. Each has a list panel with a Contenido container and an
    /// Elemento template, plus a description panel with its own Preview camera. The helpers below
    /// build those shared parts.
    /// </summary>
    public static class Tienda
    {
        public static void Build()
        {
            // StartUp comes first because the top bar and the inventory and item panels take its
            // HeroDB.
            var startUp = StartUp.Create();
            var heroDB = startUp.GetComponent<HeroDB>();
            new GameObject("DataDeamon").AddComponent<DataDeamon>();
            var canvas = Ui.Canvas();
            ScenaPrincipal.TopBar(canvas, heroDB);
            var controller = Scenes.Build.Object<TiendaController>("TiendaController", canvas);
            // Each tab button sits under "Pestanas" and calls the controller's method that shows
            // that tab.
            var tabs = Scenes.Build.Child("Pestanas", canvas).transform;
            controller.v_inventario = Tab("Inventario", tabs, controller, "MostrarInventario");
            controller.v_items = Tab("Items", tabs, controller, "MostrarItem");
            controller.v_recursos = Tab("Recursos", tabs, controller, "MostrarRecursos");
            Ui.Button("Atras", canvas, controller, "Back");

            var inventario = controller.inventario = Ui.Panel<TiendaInventario>("TiendaInventario", canvas);
            var dInventario = controller.descripcionInventario = Ui.Panel<TiendaDescripcionInventario>("DescripcionInventario", canvas);
            inventario.heroDB = heroDB;
            inventario.tiendaDescripcionInventario = dInventario;
            inventario.content = Content(inventario.transform);
            inventario.element_prefab = Element<ElementInventory>(inventario.transform);
            // Element has already filled the template's fields, so i_select and equip exist to be
            // set here.
            inventario.element_prefab.i_select.sprite = Scenes.Build.Sprite("seleccion");
            Ui.Text("Texto", inventario.element_prefab.equip.transform);
            dInventario.db_hero = heroDB;
            dInventario.tiendaInventario = inventario;
            var pInventario = dInventario.propiedadesInventario = Scenes.Build.Object<PropiedadesInventario>("Propiedades", dInventario.transform);
            pInventario.db_hero = heroDB;
            // Stats returns four texts in a fixed order: physical attack, magic attack, physical
            // defence, magic defence.
            pInventario.propiedades = Stats(pInventario.transform);
            dInventario.previewController = Preview("PreviewInventario", dInventario.transform);
            dInventario.b_vender = Ui.Button("Vender", dInventario.transform, dInventario, "Vender");
            Scenes.Build.Fill(dInventario);

            var items = controller.items = Ui.Panel<TiendaItems>("TiendaItems", canvas);
            var dItems = controller.descripcionItems = Ui.Panel<TiendaDescripcionItems>("DescripcionItems", canvas);
            items.heroDB = heroDB;
            // The items list also holds the inventory panel.
            items.tiendaInventario = inventario;
            items.tiendaDescripcionItems = dItems;
            items.content = Content(items.transform);
            items.element_prefab = Element<ElementItems>(items.transform);
            items.element_prefab.i_select.sprite = Scenes.Build.Sprite("seleccion");
            var opcion = Scenes.Build.Object<TiendaOpcionItems>("Opciones", items.transform);
            opcion.tiendaItems = items;
            // The offers' timer text, the Recargar button with its own label, and a "moneda" icon
            // all sit under "Opciones".
            opcion.text = Ui.Text("Temporizador", opcion.transform);
            opcion.b_reset = Ui.Button("Recargar", opcion.transform, opcion, "Recargar");
            opcion.t_b_reset = Ui.Text("Texto", opcion.b_reset.transform);
            opcion.icon_diamante = Ui.Image("Icono", opcion.b_reset.transform);
            opcion.icon_diamante.sprite = Scenes.Build.Sprite("moneda");
            dItems.db_hero = heroDB;
            dItems.tiendaItems = items;
            var pItems = dItems.propiedadesItem = Scenes.Build.Object<PropiedadesItem>("Propiedades", dItems.transform);
            pItems.db_hero = heroDB;
            pItems.propiedades = Stats(pItems.transform);
            dItems.previewController = Preview("PreviewItems", dItems.transform);
            dItems.b_comprar = Ui.Button("Comprar", dItems.transform, dItems, "Comprar");
            Scenes.Build.Fill(dItems);

            // The resources tab takes no HeroDB, and its properties are a filled
            // PropiedadesRecursos instead of the four stat texts.
            var recursos = controller.recursos = Ui.Panel<TiendaRecursos>("TiendaRecursos", canvas);
            var dRecursos = controller.descripcionRecursos = Ui.Panel<TiendaDescripcionRecursos>("DescripcionRecursos", canvas);
            recursos.tiendaDescripcionRecursos = dRecursos;
            recursos.content = Content(recursos.transform);
            recursos.element_prefab = Element<ElementRecursos>(recursos.transform);
            recursos.element_prefab.i_select.sprite = Scenes.Build.Sprite("seleccion");
            dRecursos.tiendaRecursos = recursos;
            dRecursos.previewController = Preview("PreviewRecursos", dRecursos.transform);
            dRecursos.propiedadesRecursos = Scenes.Build.Fill(Scenes.Build.Object<PropiedadesRecursos>("Propiedades", dRecursos.transform));
            dRecursos.b_comprar = Ui.Button("Comprar", dRecursos.transform, dRecursos, "Comprar");
            // Passing dRecursos as the buyer means SmsComponent's sent_Notification calls
            // dRecursos.Sent_Notification. The controller and dRecursos share the one gateway
            // returned.
            var sms = Sms.Build(canvas, dRecursos);
            controller.pasarelaSMS = dRecursos.pasarelaSms = sms.pasarela;
            dRecursos.popupCompraCUC = sms.popup;
            dRecursos.smsComponent = sms.component;
            dRecursos.waitSMS = sms.wait;
            // Fill runs after the SMS fields are assigned.
            Scenes.Build.Fill(dRecursos);

            // The reload popup goes on the canvas but is referenced only by the items' Opciones;
            // it is not hidden here.
            opcion.popupRecargar = Ui.Panel<PopupRecargar>("PopupRecargar", canvas);
            opcion.popupRecargar.text_moneda = Ui.Text("Precio", opcion.popupRecargar.transform);
            Ui.Button("Aceptar", opcion.popupRecargar.transform, opcion.popupRecargar, "ActionOK");
            Ui.Button("Cancelar", opcion.popupRecargar.transform, opcion.popupRecargar, "Hide");

            Ui.Transicion(canvas);
            Data.Apply("Tienda", canvas);
            // "Modelos" is made inactive before any model is parented under it, so every model
            // built in the loop stays inactive in the hierarchy.
            var models = Scenes.Build.Child("Modelos", canvas);
            models.SetActive(false);
            // The loop comes after Data.Apply, so it walks recursosInfo as applied from the
            // scene's data. Each entry gets a sprite "<name> icono" and a 3D model from
            // ItemDB.Model.
            foreach (var info in recursos.recursosInfo)
            {
                info.icon_2d = Scenes.Build.Sprite(info.name + " icono");
                info.icon_3d = ItemDB.Model(info.name, models.transform);
            }
        }

        /// <summary>A tab: TiendaVinneta on the button that shows its tab.</summary>
        static TiendaVinneta Tab(string name, Transform parent, TiendaController controller, string method)
        {
            var button = Ui.Button(name, parent, controller, method);
            // The tab component goes on the button's own object, and boton points back at that
            // button.
            var tab = button.gameObject.AddComponent<TiendaVinneta>();
            tab.boton = button;
            return tab;
        }

        static RectTransform Content(Transform panel)
        {
            // The cast throws InvalidCastException if the created child has a plain Transform
            // instead of a RectTransform.
            return (RectTransform)Scenes.Build.Child("Contenido", panel).transform;
        }

        /// <summary>A list's element prefab: a button calling its ButtonSelect, its fields filled.</summary>
        static T Element<T>(Transform panel) where T : MonoBehaviour
        {
            var element = Scenes.Build.Fill(Scenes.Build.Object<T>("Elemento", panel));
            // The Button is added after Fill, and its click calls the element's ButtonSelect.
            Ui.Listen(element.gameObject.AddComponent<Button>().onClick, element, "ButtonSelect");
            return element;
        }

        /// <summary>The four stats of an item: physical and magic attack and defence.</summary>
        static List<Text> Stats(Transform parent)
        {
            var texts = new List<Text>();
            foreach (var name in new[] { "AtaqueFisico", "AtaqueMagico", "DefensaFisica", "DefensaMagica" })
                texts.Add(Ui.Text(name, parent));
            return texts;
        }

        /// <summary>The 3D preview: CameraPreviewController (its "hide" ends in EndAnimator), the
        /// camera fitted to the panel's view (Vista), and CameraPreviewRotation turning the pivot
        /// whose "body" holds the previewed item, also by a drag over the view.</summary>
        static CameraPreviewController Preview(string name, Transform panel)
        {
            // The preview is created with no parent, at the scene root outside the canvas, with
            // its own Camera.
            var preview = Scenes.Build.Object<CameraPreviewController>(name, null);
            var camera = preview.gameObject.AddComponent<Camera>();
            // The states are idle (0 s), show (0.3 s) and hide (0.3 s). The EndAnimator event
            // fires at 0.3 s, the end of hide.
            Ui.Animator(preview.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f)).Find("hide").AddEvent(0.3f, "EndAnimator");
            preview.anima = preview.GetComponent<Animator>();
            var adjust = preview.cameraPreviewAdjust = preview.gameObject.AddComponent<CameraPreviewAdjust>();
            // The panel is built under a canvas, so GetComponentInParent reaches that Canvas.
            adjust.canvas = panel.GetComponentInParent<Canvas>();
            adjust.camera_adjust = camera;
            // "Vista" is created under the panel and is the rect the camera is fitted to.
            adjust.rect_base = (RectTransform)Scenes.Build.Child("Vista", panel).transform;
            var rotation = preview.item = Scenes.Build.Object<CameraPreviewRotation>("Rotacion", preview.transform);
            rotation.cam = camera;
            // The drag area "Arrastre" sits inside Vista and drives the rotation component.
            Ui.Drag("Arrastre", adjust.rect_base, rotation);
            rotation.ADJ_body2 = Scenes.Build.Object<AdjustBody2>("Pivote", rotation.transform);
            rotation.ADJ_body = rotation.ADJ_body2.gameObject.AddComponent<AdjustBody1>();
            rotation.ADJ_body.body = rotation.ADJ_body2.body = Scenes.Build.Child("body", rotation.ADJ_body2.transform);
            var box = GameObject.CreatePrimitive(PrimitiveType.Cube);
            box.name = "Encuadre";
            // SetParent with false keeps the cube's local position, rotation and scale under
            // Rotacion. Its MeshRenderer becomes AdjustBody1's mesh_encapsule.
            box.transform.SetParent(rotation.transform, false);
            rotation.ADJ_body.mesh_encapsule = box.GetComponent<MeshRenderer>();
            return preview;
        }
    }
}
