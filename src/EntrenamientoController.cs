/*
 * Coordinates the items in the training scene. On Start it prepares the message and finish panels
 * and shows the selected hero. Each frame it shows the finish button only while some item is
 * training. ItenEntrenando disables every other item and starts the chosen one, AllItenEnable
 * re-enables all items, and TerminarEntrenamiento opens the finish panel for the first item that
 * is training.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EntrenamientoController : MonoBehaviour {

    public HeroMuestraController heroMuestraController;
    public EntrenarMensaje entrenarMensaje;
    public EntrenarTerminar entrenarTerminar;

    public Button b_terminar;
    public EntrenarItem[] items;

	void Start () {
        entrenarMensaje.InitTransition();
        entrenarTerminar.InitTransition();

        int indexHero = DataStore1.dataUser.GetHeroSelect().index_hero;
        heroMuestraController.Generate(indexHero);
        heroMuestraController.SelectHero(indexHero);
    }


    void Update()
    {
        UpdateStateButtonTerminar();
    }

    public void UpdateStateButtonTerminar()
    {
        bool active = false;

        for (int i=0;i<items.Length;i++)
        {
            if (items[i].entrenando)
            {
                active = true;
                break;
            }
        }
        b_terminar.gameObject.SetActive(active);
    }

   

    public bool CanSelectItem()
    {
        // Items can be picked only while the training message panel is closed.
        return !entrenarMensaje.show;
    }

   
    public void AllItenEnable()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Enable();
        }
    }
    public void ItenEntrenando(EntrenarItem item)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i] != item)
                items[i].Disable();
        }
        // Enable has an effect only if the item can still be upgraded, but the training below
        // starts either way.
        item.Enable();

        item.OnEntrenamiento();
    }


    public void Back()
    {
        FindObjectOfType<Transicion_Panel>().Show(()=> {
            SceneManager.LoadScene("ScenaPrincipal");
        });
    }

    public void TerminarEntrenamiento()
    {
        for(int i=0;i<items.Length;i++)
        {
            if (items[i].entrenando)
            {
                entrenarTerminar.ItemTraining(items[i]);
                // Only the first training item found is handed to the finish panel.
                return;
            }
        }
    }

}
