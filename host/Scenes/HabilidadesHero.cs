// The talent tree "HabilidadesHero": one GraficaHabilidades a hero (inactive; the controller keeps
// the selected hero's), each with the nodes of data/ArbolHabilidades.json ("nodos": each node's
// NodeHabilidad and NodeAction values, its HH class "hh" and the indexes it links to "enlaces"),
// the node description with its buy button, the paid reset through the SMS path, the top bar, the
// panel for missing resources and the full-screen fade.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class HabilidadesHero
    {
        public static void Build()
        {
            var startUp = StartUp.Create();
            new GameObject("DataDeamon").AddComponent<DataDeamon>();
            var heroDB = startUp.GetComponent<HeroDB>();
            var canvas = Ui.Canvas();
            ScenaPrincipal.TopBar(canvas, heroDB);

            var controller = Scenes.Build.Object<HabilidadesController>("HabilidadesController", canvas);
            Ui.Button("Atras", canvas, controller, "Back");
            Ui.Button("Resetear", canvas, controller, "ButtomResetear");

            var hd = controller.hd = Ui.Panel<HabilidadDescripcion>("Descripcion", canvas);
            hd.controller = controller;
            hd.nameHabilidad = Ui.Text("Nombre", hd.transform);
            hd.descripcion = Ui.Text("Texto", hd.transform);
            hd.costo = Ui.Text("Costo", hd.transform);
            hd.containerComprar = Scenes.Build.Child("Compra", hd.transform);
            Ui.Button("Comprar", hd.containerComprar.transform, hd, "Comprar");
            Ui.Button("Cerrar", hd.transform, hd, "Hide");

            var prefabs = Scenes.Build.Child("Prefabs", canvas);
            prefabs.SetActive(false);
            var selected = Ui.Image("Seleccion", prefabs.transform);
            selected.sprite = Scenes.Build.Sprite("seleccion");
            var nodos = JObject.Parse(File.ReadAllText(Path.Combine(Data.Folder, "ArbolHabilidades.json")))["nodos"].ToArray();
            controller.graficos = heroDB.hero.Select(hero => Grafica(hero, heroDB, nodos, canvas, selected.gameObject)).ToList();

            hd.recursoInsuficiente = ScenaPrincipal.Insuficiente(canvas);
            var sms = Sms.Build(canvas, controller);
            controller.compraCuc = sms.popup;
            controller.smsComponent = sms.component;
            controller.pasarelaSms = sms.pasarela;
            controller.waitSMS = sms.wait;
            Ui.Transicion(canvas);
            Data.Apply("HabilidadesHero", canvas);
        }

        /// <summary>A hero's tree, its nodes linked as the data says and their depths set by the
        /// tree's own depth pass, as the editor leaves them.</summary>
        static GraficaHabilidades Grafica(HeroDB.HeroSetting hero, HeroDB heroDB, JToken[] data, Transform canvas, GameObject selected)
        {
            var gh = Scenes.Build.Object<GraficaHabilidades>("Grafica " + hero.heroName, canvas);
            gh.gameObject.SetActive(false);
            gh.heroDB = heroDB;
            gh.idHero = hero.idHero;
            var nodes = new NodeHabilidad[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                var node = nodes[i] = Scenes.Build.Object<NodeHabilidad>("Nodo" + i, gh.transform);
                node.gh = gh;
                node.guia = Scenes.Build.Child("Guia", node.transform).transform;
                var action = node.node_action = node.gameObject.AddComponent<NodeAction>();
                action.nodeHabilidad = node;
                JsonUtility.FromJsonOverwrite(data[i].ToString(), node);
                JsonUtility.FromJsonOverwrite(data[i].ToString(), action);
                action.hh = Node(Type.GetType((string)data[i]["hh"] + ", Assembly-CSharp"), action, selected);
            }
            for (int i = 0; i < data.Length; i++)
                foreach (var (link, slot) in (data[i]["enlaces"] ?? new JArray()).Select((l, s) => ((int)l, s)))
                    nodes[i].nodos[slot] = nodes[link];
            gh.nodo_base = nodes[0];
            gh.UpdateDepth();
            return gh;
        }

        /// <summary>A node's content: its button, icon, the locked and open marks, the value or the
        /// skill's icon.</summary>
        static HH Node(Type type, NodeAction action, GameObject selected)
        {
            var hh = (HH)Ui.Button("Boton", action.transform).gameObject.AddComponent(type);
            hh.nodeAction = action;
            hh.button = hh.GetComponent<Button>();
            Ui.Listen(hh.button.onClick, hh, "OnClick");
            hh.img_hh = Ui.Image("Icono", hh.transform);
            hh.img_hh.sprite = Scenes.Build.Sprite(type.Name);
            hh.img_loked = Ui.Image("Bloqueado", hh.transform).gameObject;
            hh.img_loked.GetComponent<Image>().sprite = Scenes.Build.Sprite("candado");
            hh.img_unloked = Ui.Image("Disponible", hh.transform).gameObject;
            hh.img_unloked.GetComponent<Image>().sprite = Scenes.Build.Sprite("abierto");
            hh.prefab_selected = selected;
            return Scenes.Build.Fill(hh);
        }
    }
}
