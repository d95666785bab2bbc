// The scene "StatisticsEndGame" a match ends in: ControllerStatisticsEndGame's table of the heroes
// and its Continuar button, which goes on to the mode's scene.
namespace Host.Scenes
{
    public static class StatisticsEndGame
    {
        public static void Build()
        {
            StartUp.Create();
            var canvas = Ui.Canvas();
            var controller = Scenes.Build.Object<ControllerStatisticsEndGame>("ControllerStatisticsEndGame", canvas);
            Ui.Text("Titulo", controller.transform);
            controller.tabla = Scenes.Build.Child("Tabla", controller.transform).transform;
            controller.fila_prefab = Ui.Text("Fila", controller.tabla);
            Ui.Button("Continuar", controller.transform, controller, "Continuar");
            Ui.Transicion(canvas);
            Data.Apply("StatisticsEndGame", canvas);
        }
    }
}
