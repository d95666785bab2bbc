// The training scene "Entrenamiento" (the code never names it): the hero's preview, one training
// item a stat with its value or running cooldown, the panels to start a training and to finish it
// early, the top bar, the panel for missing resources and the full-screen fade.
using UnityEngine;

namespace Host.Scenes
{
    public static class Entrenamiento
    {
        /// <summary>
        /// These names give the order of controller.items and the object names under Gimnasio,
        /// which is how Gimnasio.json reaches each item.
        /// </summary>
        static readonly string[] Items = { "Vida", "Energia", "AtaqueFisico", "DefensaFisica", "AtaqueMagico", "DefensaMagica" };

        public static void Build()
        {
            var startUp = StartUp.Create();
            // DataDeamon is made as its own root object, outside the canvas.
            new GameObject("DataDeamon").AddComponent<DataDeamon>();
            var canvas = Ui.Canvas();
            ScenaPrincipal.TopBar(canvas, startUp.GetComponent<HeroDB>());
            var muestra = InventarioHero.Muestra(startUp);

            var controller = Scenes.Build.Object<EntrenamientoController>("EntrenamientoController", canvas);
            controller.heroMuestraController = muestra;
            controller.b_terminar = Ui.Button("Terminar", canvas, controller, "TerminarEntrenamiento");
            Ui.Button("Atras", canvas, controller, "Back");

            // This chained assignment stores the panel both in the controller's entrenarMensaje
            // and in the local variable.
            var mensaje = controller.entrenarMensaje = Ui.Panel<EntrenarMensaje>("EntrenarMensaje", canvas);
            mensaje.entrenamientoController = controller;
            mensaje.t_name = Ui.Text("Nombre", mensaje.transform);
            mensaje.t_diamantes = Ui.Text("Diamantes", mensaje.transform);
            mensaje.t_comida = Ui.Text("Comida", mensaje.transform);
            mensaje.t_tiempo = Ui.Text("Tiempo", mensaje.transform);
            Ui.Button("Entrenar", mensaje.transform, mensaje, "Entrenar");
            Ui.Button("Cancelar", mensaje.transform, mensaje, "CancelarSleccion");

            var terminar = controller.entrenarTerminar = Ui.Panel<EntrenarTerminar>("EntrenarTerminar", canvas);
            terminar.entrenamientoController = controller;
            terminar.t_name = Ui.Text("Nombre", terminar.transform);
            terminar.t_diamantes = Ui.Text("Diamantes", terminar.transform);
            terminar.t_tiempo = Ui.Text("Tiempo", terminar.transform);
            terminar.funcionDiamantes = Scenes.Build.Object<FuncionIten>("CurvaDiamantes", terminar.transform);
            Ui.Button("Pagar", terminar.transform, terminar, "Terminar");
            Ui.Button("Cancelar", terminar.transform, terminar, "CancelarSleccion");

            // Gimnasio is a root object apart from the canvas, so its items get their values from
            // a separate Apply, Gimnasio.json.
            var gimnasio = new GameObject("Gimnasio").transform;
            controller.items = new EntrenarItem[Items.Length];
            // Items[0] is Vida, so controller.items[0] is the object named Vida.
            for (int i = 0; i < Items.Length; i++)
                controller.items[i] = Item(Items[i], gimnasio, controller, muestra);

            ScenaPrincipal.Insuficiente(canvas);
            Ui.Transicion(canvas);
            // Both Apply calls come after every object exists, because Apply throws when a path is
            // missing.
            Data.Apply("Entrenamiento", canvas);
            Data.Apply("Gimnasio", gimnasio);
        }

        /// <summary>A training item: its curves of diamonds and time, its Animator, and the canvas
        /// above it with the stat's value or the cooldown.</summary>
        static EntrenarItem Item(string name, Transform parent, EntrenamientoController controller, HeroMuestraController muestra)
        {
            var item = Scenes.Build.Object<EntrenarItem>(name, parent);
            item.entrenamientoController = controller;
            item.heroMuestraController = muestra;
            item.funcionDiamantes = Scenes.Build.Object<FuncionIten>("CurvaDiamantes", item.transform);
            item.funcionTiempo = Scenes.Build.Object<FuncionIten>("CurvaTiempo", item.transform);
            // The default state is idle, and each of the six training states is 1 second long;
            // every item gets all six, such as training_vida and training_d_magica.
            var states = new System.Collections.Generic.List<(string, float)> { ("idle", 1f) };
            foreach (var type in new[] { "vida", "energia", "a_fisico", "d_fisica", "a_magico", "d_magica" })
                states.Add(("training_" + type, 1f));
            Ui.Animator(item.gameObject, "idle", states.ToArray());
            item.anima = item.GetComponent<Animator>();
            var stats = item.trainingStats = Scenes.Build.Object<CanvasTrainingStats>("Estado", item.transform);
            stats.entrenarItem = item;
            // Stats holds the value text, and Cooldown holds the bar image and the time text, each
            // as its own child.
            stats.stats = Scenes.Build.Child("Stats", stats.transform);
            stats.t_stats = Ui.Text("Valor", stats.stats.transform);
            stats.cooldown = Scenes.Build.Child("Cooldown", stats.transform);
            stats.img_cooldown = Ui.Image("Barra", stats.cooldown.transform);
            stats.t_cooldown = Ui.Text("Tiempo", stats.cooldown.transform);
            // Fill hands the item back, and that item is what the caller stores in
            // controller.items.
            return Scenes.Build.Fill(item);
        }
    }
}
