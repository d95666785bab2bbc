/*
 * One hero icon in the list: it shows the hero's sprite, tints it with the locked or unlocked
 * colour, toggles a frame to mark selection and passes clicks to the owning HeroListController.
 * Init must run before OnClick, since it stores that controller reference.
 */
using UnityEngine.UI;
using UnityEngine;
public class HeroListItem : MonoBehaviour
{
    HeroListController listado;
    public StatsDB.HeroStatsSetting heroStatsSetting;
    public Image marco;
    public Image img;
    public Color c_bloqueada;
    public Color c_desbloqueada;
    /// <summary>
    /// Read by HeroListController.SelectListItem to ignore clicks on the item already shown.
    /// </summary>
    public bool selected;

    public int index_hero;

    public void Init(int index_hero, HeroListController listado, HeroDB.HeroSetting heroSetting, StatsDB.HeroStatsSetting heroStatsSetting, bool hero_pay, bool hero_equip)
    {
        img.sprite = heroSetting.icono_2;
        Select(false);
        gameObject.SetActive(true);
        this.index_hero = index_hero;
        this.listado = listado;
        this.heroStatsSetting = heroStatsSetting;
        Bloqueada(!hero_pay);
    }

    /// <summary>
    /// hero_equip is accepted but only ownership changes the tint.
    /// </summary>
    public void UpdateState(bool hero_pay,bool hero_equip)
    {
        Bloqueada(!hero_pay);
    }

    public void Bloqueada(bool locked)
    {
        img.color = (locked) ? c_bloqueada : c_desbloqueada;
    }

    public void Select(bool select)
    {
        selected = select;
        marco.gameObject.SetActive(select);
    }

    public void OnClick()
    {
        listado.SelectListItem(this);
    }
}
