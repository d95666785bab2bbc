// The first-run scene "Dialog": the dialogs that chain to the choice of the starting hero, the
// granted hero, and the nickname panel that saves the user and loads "ScenaPrincipal".
using UnityEngine;

namespace Host.Scenes
{
    public static class Dialog
    {
        public static void Build()
        {
            // StartUp.Create returns the object that holds both the DataStore1MB and the HeroDB
            // components, and each hero panel below takes both from it.
            var startUp = StartUp.Create();
            var dataStore = startUp.GetComponent<DataStore1MB>();
            var canvas = Ui.Canvas();
            var controller = Scenes.Build.Object<DiagloController>("DiagloController", canvas);
            controller.personaje = Ui.Image("Personaje", canvas).gameObject;

            var nick = Scenes.Build.Object<Panel_NickUser>("Panel_NickUser", canvas);
            Ui.Text("Texto", nick.transform);
            var input = Scenes.Build.Object<UnityEngine.UI.InputField>("Nick", nick.transform);
            Ui.Listen(input.onValueChanged, nick, "changeNick", input);
            nick.buttonOk = Ui.Button("Ok", nick.transform, nick, "ok");
            // The nickname panel starts inactive, and the rest of the scene reaches it only
            // through Final's panel_NickUser field.
            nick.gameObject.SetActive(false);

            // Final is built before the heroes because each hero's objOnHide array needs Final's
            // GameObject.
            var end = Scenes.Build.Object<ElementEnd>("Final", canvas);
            end.panel_NickUser = nick;
            end.gameObject.SetActive(false);

            // There are three hero panels, and each stores its loop index in index_heroe, so panel
            // Heroe2 has index_heroe 2.
            var heroes = new GameObject[3];
            for (int i = 0; i < heroes.Length; i++)
            {
                var hero = Scenes.Build.Object<HeroDialog>("Heroe" + i, canvas);
                hero.heroDb = startUp.GetComponent<HeroDB>();
                hero.dataStoreMB = dataStore;
                hero.index_heroe = i;
                hero.img_hero = Ui.Image("Icono", hero.transform);
                hero.objOnHide = new[] { end.gameObject };
                // The hide state is 1 second long, so the OnHide event at 1 second fires at its
                // very end.
                Ui.Animator(hero.gameObject, "show", ("show", 0f), ("hide", 1f)).Find("hide").AddEvent(1f, "OnHide");
                hero.basePanel = hero.GetComponent<Animator>();
                hero.gameObject.SetActive(false);
                heroes[i] = hero.gameObject;
            }

            // The buttons pass their index to ButtonSelect, so button Heroe1 sends 1, the same
            // slot as heroes[1] in objSelect.
            var second = DialogElement("Dialogo2", canvas);
            second.objSelect = heroes;
            for (int i = 0; i < heroes.Length; i++)
                Ui.Text("Texto", Ui.Button("Heroe" + i, second.transform, second, "ButtonSelect", i).transform);

            // The first dialog is built after the second so that objNext can point at it.
            var first = DialogElement("Dialogo1", canvas);
            first.objNext = new[] { second.gameObject };
            Ui.Button("Siguiente", first.transform, first, "ButtonNext");
            controller.firstDialog = first;

            Ui.Transicion(canvas);
            // Apply comes last because it throws ArgumentException when a path in Dialog.json
            // names no object under the canvas.
            Data.Apply("Dialog", canvas);
        }

        /// <summary>A dialog with its text, whose "hide" clip ends in EndHide and turns it off.</summary>
        static ElementDialog DialogElement(string name, Transform canvas)
        {
            var dialog = Scenes.Build.Object<ElementDialog>(name, canvas);
            Ui.Text("Texto", dialog.transform);
            var hide = Ui.Animator(dialog.gameObject, "show", ("show", 0f), ("hide", 0.5f)).Find("hide");
            // The event sits at 0.5 seconds, the end of the 0.5-second hide clip, and the clip
            // also turns the object off when it ends.
            hide.AddEvent(0.5f, "EndHide").deactivateAtEnd = true;
            dialog.anim = dialog.GetComponent<Animator>();
            dialog.gameObject.SetActive(false);
            return dialog;
        }
    }
}
