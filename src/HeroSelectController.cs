/*
 * Sets up the hero screen's panels and switches between them in pairs: description or skills in
 * one slot, hero list or weapon list in the other. Each switch hides the visible panel and sets
 * its on_hide callback, which TransitionUI.EndAnimator runs, so the other panel appears only after
 * the hide has ended. The triggering button stays disabled until that callback runs, so a second
 * click cannot start another switch midway. back and GoTalent load other scenes from inside a
 * Transicion_Panel callback.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;


public class HeroSelectController : MonoBehaviour
{
    public HeroHabilidadFondoIntermedio heroHabilidadFondoIntermedio;
    public HeroDescripcionController heroDescripcionController;
    public HeroHabilidadController heroHabilidadController;
    public HeroListController heroListController;
    public ItemsListController armaListController;

    [Header("Button Inventario")]
    public Button b_hero_i;
    [Header("Button Habilidades")]
    public Button b_hero_h;

    void Start()
    {
        // Description and hero list start visible and the rest hidden, with no animation; init
        // runs last, once the list is active.
        heroDescripcionController.InitTransition(true);
        heroListController.InitTransition(true);
        armaListController.InitTransition(false);
        heroHabilidadFondoIntermedio.InitTransition(false);
        heroHabilidadController.InitTransition(false);
        heroListController.init();
    }

    public void ClickHabilidad()
    {
        b_hero_h.interactable = false;
        // Which panel comes next is decided only from the description panel's show flag.
        if (heroDescripcionController.show)
        {
            ShowHabilidades(true);
        }
        else
        {
            ShowDescripcion(true);
        }
    }

    public bool IsShowDescripciones()
    {
        return heroDescripcionController.show;
    }

    public bool IsShowHabilidades()
    {
        return heroHabilidadController.show;
    }

    /// <summary>
    /// buton_enable sets the skills button once the switch ends; HeroListController passes false
    /// for a locked hero so skills stay unreachable.
    /// </summary>
    public void ShowDescripcion(bool buton_enable)
    {
        heroHabilidadController.Hide();
        heroHabilidadController.on_hide = () =>
        {
            heroDescripcionController.Show();
            b_hero_h.interactable = buton_enable;
        };
    }

    public void ShowHabilidades(bool buton_enable)
    {
        heroDescripcionController.Hide();
        heroDescripcionController.on_hide = () =>
        {
            heroHabilidadController.Show();
            b_hero_h.interactable = buton_enable;
        };
    }

    public void ClickInventario()
    {
        b_hero_i.interactable = false;
        // Same pattern for the inventory toggle, but its button is re-enabled in both directions.
        if (heroListController.show)
        {
            heroListController.Hide();
            heroListController.on_hide = () =>
            {
                armaListController.Show();
                b_hero_i.interactable = true;
            };
        }
        else
        {
            armaListController.Hide();
            armaListController.on_hide = () =>
            {
                heroListController.Show();
                b_hero_i.interactable = true;
            };
        }
    }
    public void back()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            SceneManager.LoadScene("ScenaPrincipal");
        });
    }

    public void GoTalent()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            SceneManager.LoadScene("HabilidadesHero");
        });
    }
}
