/*
 * World selection panel. Init also prepares the carousel. GoLevelSelect hides this panel under a
 * transition and shows the level map for the world the carousel currently points to.
 */
using UnityEngine;

namespace Adventure
{
    public class Adventure_WordSelect : AdventurePanel
    {
        public Adventure_LevelSelect levelSelect;
        public Carrusel.CarruselControllerAdvanced controllerAdvanced;

        public override void Init(bool show)
        {
            base.Init(show);
            controllerAdvanced.Init();
        }

        public void GoLevelSelect()
        {
            FindObjectOfType<Transicion_Panel>().Show(()=>
            {
                gameObject.SetActive(false);
                levelSelect.MostrarLevels();
            });
        }

    }

}
