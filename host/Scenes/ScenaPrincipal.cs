// The main menu "ScenaPrincipal": the hero's top bar with the currencies and the food fill, the exit
// panel, the options drawer with the settings panel, the version, a tip, the panel for missing
// resources and the full-screen fade.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the main menu entirely from code. Build is what the registry maps to
    /// "ScenaPrincipal". The shop and the survival scene also call TopBar, and the survival scene
    /// calls Insuficiente, each on its own canvas.
    /// </summary>
    public static class ScenaPrincipal
    {
        public static void Build()
        {
            // StartUp must run first. The top bar needs the HeroDB that StartUp.Create adds to the
            // AwakeInit object, and GetComponent on that object finds it below.
            var startUp = StartUp.Create();
            new GameObject("DataDeamon").AddComponent<DataDeamon>();
            var music = new GameObject("MusicManager").AddComponent<MusicManager>();
            // The manager's music field gets an AudioSource added to the manager's own object.
            music.music = music.gameObject.AddComponent<AudioSource>();
            var canvas = Ui.Canvas();
            TopBar(canvas, startUp.GetComponent<HeroDB>());

            // The exit panel gets its text and two buttons (Salir calls PanelExit.Exit, Cancelar
            // calls Hide), then starts hidden. ControllerPrincipal only receives a reference to
            // it.
            var exit = Ui.Panel<PanelExit>("PanelExit", canvas);
            Ui.Text("Texto", exit.transform);
            Ui.Button("Salir", exit.transform, exit, "Exit");
            Ui.Button("Cancelar", exit.transform, exit, "Hide");
            exit.gameObject.SetActive(false);
            // Inside ScenaPrincipal the bare name Build means this method, so the helper class has
            // to be reached as Scenes.Build.
            Scenes.Build.Object<ControllerPrincipal>("ControllerPrincipal", canvas).panelExit = exit;

            var options = Scenes.Build.Object<PrincipalOptions>("PrincipalOptions", canvas);
            // The Opciones button sits on the PrincipalOptions object and toggles it through
            // ChangeStat.
            Ui.Button("Opciones", options.transform, options, "ChangeStat");
            // The drawer "Cajon" is a child of the options object, and its contend field points at
            // its own RectTransform.
            var drawer = Scenes.Build.Object<PrincipalOptionsController>("Cajon", options.transform);
            drawer.contend = (RectTransform)drawer.transform;
            // Ui.Animator is given a single state, "show" (0.3 s), so states[0] is that state; its
            // speedParameter is set to "speed". The anim field can only be read after this call
            // has added the Animator.
            Ui.Animator(drawer.gameObject, "show", ("show", 0.3f)).states[0].speedParameter = "speed";
            drawer.anim = drawer.GetComponent<Animator>();
            // Both drawer buttons call methods on PrincipalOptions, not on the drawer.
            Ui.Button("Ajustes", drawer.transform, options, "ShowSetting");
            Ui.Button("Descargas", drawer.transform, options, "ShowEstadisticas");
            options.optionsController = drawer;
            options.setting = Setting(canvas);
            options.download = Ui.Panel<PanelDownload>("PanelDownload", canvas);
            // The "Enlace" template lives inside the download panel and gets its own Button, whose
            // click calls its Click. It is filled before the panel itself.
            options.download.b_prefab = Scenes.Build.Object<ButtonDownload>("Enlace", options.download.transform);
            Ui.Listen(options.download.b_prefab.gameObject.AddComponent<Button>().onClick, options.download.b_prefab, "Click");
            Scenes.Build.Fill(options.download.b_prefab);
            Scenes.Build.Fill(options.download);
            Ui.Button("Cerrar", options.download.transform, options.download, "Hide");
            // SurvivalDownload.url is static. It is set here and again in SurvivalScene.Build, so
            // either scene leaves it pointing at SurvivalScene.Url.
            SurvivalDownload.url = SurvivalScene.Url;
            options.AdvertenciaSurvival = Ui.Panel<AdvertenciaSurvival>("AdvertenciaSurvival", canvas);
            Ui.Button("Aceptar", options.AdvertenciaSurvival.transform, options.AdvertenciaSurvival, "Aceptar");
            // These three panels are hidden only after every reference to them is stored. They
            // must all be TransitionUI for the array to compile.
            foreach (var panel in new TransitionUI[] { options.setting, options.download, options.AdvertenciaSurvival })
                panel.gameObject.SetActive(false);

            // The version and tip texts are created on the canvas and handed to their components,
            // not parented under them.
            Scenes.Build.Object<CartelBeta>("CartelBeta", canvas).text = Ui.Text("Version", canvas);
            Scenes.Build.Object<RandomTips>("RandomTips", canvas).tipText = Ui.Text("Consejo", canvas);

            // The returned RecursoInsuficiente is not kept here; its objects stay in the scene
            // under the canvas.
            Insuficiente(canvas);

            Ui.Transicion(canvas);
            // Data.Apply runs last, once every named object built above exists under the canvas.
            Data.Apply("ScenaPrincipal", canvas);
        }

        /// <summary>The hero's top bar (HeroLocalView "HeroLocalView/Barra": icon, level, currencies
        /// with their "+" buttons, the food fill), shown with its "+" buttons.</summary>
        public static HeroLocalView TopBar(Transform canvas, HeroDB heroDB)
        {
            // "Heroe" and "Barra" are children of the HeroLocalView; every text, image and button
            // below goes under Barra.
            var hero = Scenes.Build.Object<HeroLocalView>("HeroLocalView", canvas);
            hero.heroDB = heroDB;
            hero.hero_represent = Scenes.Build.Child("Heroe", hero.transform);
            hero.barra = Scenes.Build.Child("Barra", hero.transform);
            var barra = hero.barra.transform;
            hero.img_hero = Ui.Image("Icono", barra);
            hero.t_level = Ui.Text("Nivel", barra);
            hero.t_gloria = Ui.Text("Gloria", barra);
            hero.t_diamantes = Ui.Text("Diamantes", barra);
            // All three "+" buttons call the same GoTiendaRecursos on the view.
            hero.b_diamantes_plus = Ui.Button("DiamantesMas", barra, hero, "GoTiendaRecursos");
            hero.t_monedas = Ui.Text("Monedas", barra);
            hero.b_monedas_plus = Ui.Button("MonedasMas", barra, hero, "GoTiendaRecursos");
            hero.t_comida = Ui.Text("Comida", barra);
            hero.b_comida_plus = Ui.Button("ComidaMas", barra, hero, "GoTiendaRecursos");
            // "Relleno" is created under Barra as a sibling of "IconoComida", not as its child,
            // and becomes the fill component's image.
            Scenes.Build.Object<IconComidaFill>("IconoComida", barra).image = Ui.Image("Relleno", barra);
            var activador = Scenes.Build.Object<ActivadorHeroView>("ActivadorHeroView", canvas);
            activador.heroLocalView = hero;
            activador.barra = activador.plus = true;
            return hero;
        }

        /// <summary>The panel for missing resources, which leads to the shop.</summary>
        public static RecursoInsuficiente Insuficiente(Transform canvas)
        {
            // The panel and its RecursoInsuficiente are siblings on the canvas. The panel is not
            // hidden here, unlike the panels built in Build.
            var insuficiente = Ui.Panel<PanelInsuficiente>("PanelInsuficiente", canvas);
            var recurso = Scenes.Build.Object<RecursoInsuficiente>("RecursoInsuficiente", canvas);
            recurso.panelInsuficiente = insuficiente;
            Ui.Text("Texto", insuficiente.transform);
            // IrTienda calls the panel's GoTienda, while Cerrar calls the RecursoInsuficiente's
            // Ocultar rather than a Hide on the panel.
            Ui.Button("IrTienda", insuficiente.transform, insuficiente, "GoTienda");
            Ui.Button("Cerrar", insuficiente.transform, recurso, "Ocultar");
            return recurso;
        }

        /// <summary>The settings: one toggle a graphics level, music and effects (the effects mixer's
        /// volume follows the toggle), and the blocker shown while the quality changes.</summary>
        static PanelSetting Setting(Transform canvas)
        {
            var setting = Ui.Panel<PanelSetting>("PanelSetting", canvas);
            // The ToggleGroup on the panel lets at most one of the three graphics toggles be on at
            // a time.
            var group = setting.gameObject.AddComponent<ToggleGroup>();
            setting.graficos = new Toggle[3];
            for (int i = 0; i < setting.graficos.Length; i++)
            {
                // The toggles are named Graficos0 to Graficos2, and each passes its own index i to
                // PanelSetting.Graficos.
                setting.graficos[i] = Ui.Toggle("Graficos" + i, setting.transform, setting, "Graficos", i);
                setting.graficos[i].group = group;
            }
            setting.musica = Ui.Toggle("Musica", setting.transform, setting, "Musica");
            setting.effectos = Ui.Toggle("Efectos", setting.transform, setting, "Effectos");
            var mixer = Scenes.Build.Object<AudioMixerController>("AudioMixerController", setting.transform);
            mixer.EffectAudioMixer = new AudioMixer { name = "Efectos" };
            mixer.effectSound = setting.effectos;
            // The effects toggle has two listeners: the panel's Effectos, given at creation, and
            // the mixer controller's Togle added here.
            Ui.Listen(setting.effectos.onValueChanged, mixer, "Togle");
            setting.block = Scenes.Build.Child("Bloqueo", setting.transform);
            // The quality blocker starts hidden.
            setting.block.SetActive(false);
            Ui.Button("Cerrar", setting.transform, setting, "Hide");
            return setting;
        }
    }
}
