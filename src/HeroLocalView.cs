/*
 * Top-bar view of the selected hero and the player's resources, read from DataStore1.dataUser.
 * ActivadorHeroView passes its flags in during Awake, before this view's Start reads BarraActive
 * to show or hide the bar. Static helpers find the scene's first HeroLocalView and refresh or
 * toggle it, and do nothing when there is none. GoTiendaRecursos opens the shop's resources panel
 * through a scene transition.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActivadorHeroView : MonoBehaviour {
	public HeroLocalView heroLocalView;
    public bool barra;
    public bool plus;
    /// <summary>
    /// Awake runs before any Start in the same load, so the flags are in place before
    /// HeroLocalView.Start uses them. The helper object then destroys itself.
    /// </summary>
    void Awake () {
        heroLocalView.PlusActive = plus;
        heroLocalView.BarraActive = barra;
        Destroy(gameObject);
    }
}
public class HeroLocalView : MonoBehaviour
{
    public HeroDB heroDB;

    public GameObject hero_represent;
    public GameObject barra;
    public Image img_hero;
    public Text t_level;
    public Text t_gloria;
    public Text t_diamantes;
    public Button b_diamantes_plus;
    public Text t_monedas;
    public Button b_monedas_plus;
    public Text t_comida;
    public Button b_comida_plus;
    /// <summary>
    /// Resource counts with more digits than this value are drawn as the value itself.
    /// </summary>
    public int max_value = 999999;
    [HideInInspector]
    public bool PlusActive;
    [HideInInspector]
    public bool BarraActive;
 	
	void Start ()
    {
        UpdateState();
        if (BarraActive)
        {
            barra.SetActive(true);
        }
        else
        {
            barra.SetActive(false);
        }
    }
    static Action ank;
    public static void UpdateState()
    {
        var hero = FindObjectOfType<HeroLocalView>();
        if (hero)
        {
            hero._updateState();
        }
    }
    /// <summary>
    /// Builds every label from the stored user data. The icon comes from heroDB.AllHero at the
    /// selected hero's index, so that index must be inside the list.
    /// </summary>
    public void _updateState()
    {
        
        var d = DataStore1.dataUser;
        img_hero.sprite = heroDB.AllHero[d.GetHeroSelect().index_hero].icono_0;

        // At or above HeroMaxLevel the level shows a smaller "MAX" through rich-text size tags.
        if (d.GetHeroSelect().data_status.Level >= d.HeroMaxLevel)
        {
            t_level.text = "<size=12>MAX</size>";
        }
        else
        {
            t_level.text = d.GetHeroSelect().data_status.Level + "";
        }

        // Compares digit counts, not values. With max_value 999999 (6 characters), 123456 is shown
        // as is, while 1234567 (7 characters) is shown as 999999.
        t_gloria.text = d.recursos.gloria.ToString().Length <= max_value.ToString().Length ? d.recursos.gloria.ToString() : max_value.ToString();
        t_diamantes.text = d.recursos.diamantes.ToString().Length <= max_value.ToString().Length ? d.recursos.diamantes.ToString() : max_value.ToString();
        t_monedas.text = d.recursos.monedas.ToString().Length <= max_value.ToString().Length ? d.recursos.monedas.ToString() : max_value.ToString();
        // Food caps at 5 characters and then adds the maximum as an int. For example, 40 food with
        // a maximum of 60.0 gives "40 / 60", and 123456 gives "99999 / 60".
        t_comida.text = (d.recursos.Comida.ToString().Length <= 5 ? d.recursos.Comida.ToString() : "99999")+" / "+(int)DataDeamon.maxComida;

    }
    public void InteractablePlus(bool interactable)
    {
        b_diamantes_plus.interactable = interactable;
        b_monedas_plus.interactable = interactable;
        b_comida_plus.interactable = interactable;
    }

    public static void Enable(bool enable)
    {
        var hero = FindObjectOfType<HeroLocalView>();
        if (hero)
        {
            hero.barra.SetActive(enable);
            hero.hero_represent.SetActive(enable);
        }
    }
    public static void EnableBarra(bool enable)
    {
        var hero = FindObjectOfType<HeroLocalView>();
        if (hero)
        {
            hero.barra.SetActive(enable);
        }
    }
    public static void EnableHero(bool enable)
    {
        var hero = FindObjectOfType<HeroLocalView>();
        if (hero)
        {
            hero.hero_represent.SetActive(enable);
        }
    }


    public void GoTiendaRecursos()
    {
        // The plus buttons are disabled first so that further taps do nothing while the transition
        // runs.
        InteractablePlus(false);

        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            // The shop reads panelShowOnStart after the scene loads, so it is set just before
            // LoadScene.
            TiendaController.panelShowOnStart = TypePanelTienda.Recursos;
            SceneManager.LoadScene("Tienda");
        }, 0f, false);
    }
}
