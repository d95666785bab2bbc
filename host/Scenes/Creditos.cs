// The credits scenes "Creditos_1" to "Creditos_3": their text and the buttons of CreditosController
// that move between them and go back.
namespace Host.Scenes
{
    public static class Creditos
    {
        public static void Build(int page)
        {
            var canvas = Ui.Canvas();
            var controller = Scenes.Build.Object<CreditosController>("CreditosController", canvas);
            Ui.Text("Texto", canvas);
            Ui.Button("Atras", canvas, controller, "Back");
            Ui.Button("Creditos1", canvas, controller, "Credit1");
            Ui.Button("Creditos2", canvas, controller, "Credit2");
            Ui.Button("Creditos3", canvas, controller, "Credit3");
            Ui.Transicion(canvas);
            Data.Apply("Creditos_" + page, canvas);
        }
    }
}
