// The survival scene "Survival": the challenge list (SurvivalList and its Element template), the
// popup that plays one, the search for new challenges on the download server and their download,
// the reward popup, the top bar, the panel for missing food, the full-screen fade and the lobby
// manager of TypeNet Survival (data/SurvivalNet.json: its survival match settings).
using System;
using System.IO;
using Survival;
using UnityEngine;

namespace Host.Scenes
{
    public static class SurvivalScene
    {
        /// <summary>The download server (SurvivalDownload.url): SURVIVAL_SERVER_URL, else the
        /// stand-in's default address on this machine.</summary>
        public static string Url { get { return Environment.GetEnvironmentVariable("SURVIVAL_SERVER_URL") ?? "http://localhost:8080/"; } }

        static SurvivalConfig config;

        /// <summary>The SurvivalConfig asset the list fills and the match reads.</summary>
        public static SurvivalConfig Config { get { return config != null ? config : config = ScriptableObject.CreateInstance<SurvivalConfig>(); } }

        public static void Build()
        {
            SurvivalDownload.url = Url;
            SurvivalIO.folderPath = Path.Combine(Application.persistentDataPath, SurvivalIO.folderStore);
            var startUp = StartUp.Create();
            Data.Apply("SurvivalNet", Net.Build(TypeNetworkConfig.Survival, "Survival").transform);
            var canvas = Ui.Canvas();
            ScenaPrincipal.TopBar(canvas, startUp.GetComponent<HeroDB>());
            var controller = Scenes.Build.Object<SurvivalController>("SurvivalController", canvas);
            Ui.Button("Atras", controller.transform, controller, "Back");

            var list = Scenes.Build.Object<SurvivalList>("SurvivalList", controller.transform);
            list.survivalConfig_cache = Config;
            list.container = Scenes.Build.Child("Lista", list.transform).transform;
            list.prefab = Ui.Button("Desafio", list.container).gameObject.AddComponent<Element>();
            Ui.Listen(list.prefab.GetComponent<UnityEngine.UI.Button>().onClick, list.prefab, "ClickButton");
            list.prefab.survivalMapController = list;
            list.prefab.dificultad = new GameObject[3];
            foreach (var (i, band) in new[] { (0, "Facil"), (1, "Media"), (2, "Dificil") })
                list.prefab.dificultad[i] = Image(band, list.prefab.transform);
            list.prefab.victory = Image("Victoria", list.prefab.transform);
            Scenes.Build.Fill(list.prefab);
            list.panelBloqueo = Scenes.Build.Child("Bloqueo", list.transform);
            list.panelBloqueo.SetActive(false);

            var popup = list.popupSurvival = controller.survivalPupup = Ui.Panel<PopupSurvival>("PopupSurvival", canvas);
            popup.t_nombre = Ui.Text("Nombre", popup.transform);
            Ui.Button("Jugar", popup.transform, popup, "Jugar");
            Ui.Button("Cancelar", popup.transform, popup, "Hide");

            var download = controller.survivalDownload = Scenes.Build.Fill(Ui.Panel<SurvivalDownload>("SurvivalDownload", canvas));
            var find = controller.survivalFindUpdate = Ui.Panel<SurvivalFindUpdate>("SurvivalFindUpdate", canvas);
            find.survivalDownload = download;
            find.b_cancelar = Ui.Button("Cancelar", find.transform, find, "Cancel");
            find.b_actualizar = Ui.Button("Actualizar", find.transform, find, "Download");
            find.text = Ui.Text("Texto", find.transform);
            find.t_points = Ui.Text("Puntos", find.transform);
            Ui.Button("NuevosDesafios", controller.transform, find, "Show");

            var reward = controller.rewardPopup = Scenes.Build.Object<SurvivalRewardPopup>("SurvivalRewardPopup", canvas);
            Ui.Animator(reward.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f)).Find("hide").AddEvent(0.3f, "EndAnim");
            reward.anim = reward.GetComponent<Animator>();
            reward.audio = reward.gameObject.AddComponent<AudioSource>();
            reward.monedas = Ui.Text("Monedas", reward.transform);
            reward.diamantes = Ui.Text("Diamantes", reward.transform);
            reward.honor = Ui.Text("Gloria", reward.transform);
            Ui.Button("Cerrar", reward.transform, reward, "Hide");
            Scenes.Build.Fill(reward);

            list.recursoInsuficiente = ScenaPrincipal.Insuficiente(canvas);
            Ui.Transicion(canvas);
            Data.Apply("Survival", canvas);
        }

        /// <summary>An image with a placeholder sprite of its name, so the screen shows it.</summary>
        static GameObject Image(string name, Transform parent)
        {
            var image = Ui.Image(name, parent);
            image.sprite = Scenes.Build.Sprite(name);
            return image.gameObject;
        }
    }
}
