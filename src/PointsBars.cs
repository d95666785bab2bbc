/*
 * Health and energy bar over a hero. Start hides both bar variants and waits until the hero's
 * observer reports the hero as active. LoadBar then keeps the ally bar (index 0) or the enemy bar
 * (index 1) according to the local player's team, destroys the other, and sets the rune icons.
 * After that, LateUpdate shows or hides the bar as points rise above or fall to zero, and updates
 * the fills. It also drives a trailing danger fill that slides toward each new health value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// UI parts of one bar variant; comp is its root object.
/// </summary>
[System.Serializable]
public class UIPointBar
{
    public GameObject comp;

    public Image CurrentHitDanger;

    public Image CurrentHitPoint;

    public Image CurrentEnergyPoint;

    public Image img_escudo;

    public Image img_letra;

}


public class PointsBars : MonoBehaviour
{

    public Hero hero;

    public UIRunasDB dataRunas;

    public Gradient color;

    /// <summary>
    /// True once the show clip has played, so each show or hide clip plays once per change.
    /// </summary>
    bool bar_show;

    public Animator anima;
    public CanvasGroup canvas_group;

    public UIPointBar[] pointBars;
    UIPointBar pointBarSelect;

    public TextMeshProUGUI nick;

    float energyRatio;

    float last_energy;

    /// <summary>
    /// Health fraction last written to the main fill.
    /// </summary>
    float last_porcent;

    /// <summary>
    /// Current fill of the trailing danger bar, moved toward last_porcent each frame.
    /// </summary>
    float current_porcent_danger;

    /// <summary>
    /// Health fraction before the latest change; it is where the danger slide starts and is used
    /// for its color.
    /// </summary>
    float last_porcent_danger_last;

    public bool dangerProgress;

    public bool player_aliado;

    [Range(0, 1)]
    public float delta;

    /// <summary>
    /// Set only after the hero is active and the bar is loaded; LateUpdate does nothing before
    /// then.
    /// </summary>
    bool ready;

    public PointsBars() { }

    void Awake()
    {
        canvas_group.alpha = 0;
    }
    IEnumerator Start()
    {
        bar_show = false;
        pointBars[0].comp.SetActive(false);
        pointBars[1].comp.SetActive(false);
        nick.text = string.Empty;

        yield return new WaitUntil(() => hero && hero.Observer() && hero.Observer().IsHeroActive());

        stepHeroActive();

    }

    private void stepHeroActive()
    {
        LoadBar();

        // Both values start equal, so no danger slide runs at first.
        last_porcent = CurrentPorcent;
        current_porcent_danger = CurrentPorcent;

        nick.text = hero.Observer().nickName;

        ready = true;
    }


    float CurrentPorcent
    {
        get
        {
            // Points over max points; this is the value both fills use.
            return hero.GetPoint() / hero.GetMaxPoint();
        }
    }

    void LoadBar()
    {
        player_aliado = isAliado();

        if (player_aliado)
        {
            // Only the chosen variant survives; every later call uses pointBarSelect.
            pointBarSelect = pointBars[0];

            Destroy(pointBars[1].comp);

        }
        else
        {
            pointBarSelect = pointBars[1];

            Destroy(pointBars[0].comp);

        }

        LoadSimbols();

        pointBarSelect.comp.SetActive(true);
    }

    void LoadSimbols()
    {
        // icons[0] is used for the shield image and icons[1] for the letter. A missing shield only
        // hides its Image; a missing letter destroys its object.
        Sprite[] icons = dataRunas.getIconoGema(hero.observer.characterTeam, hero.observer.characterSimbol);

        if (icons[0] != null)
        {
            pointBarSelect.img_escudo.sprite = icons[0];

        }
        else
        {
            pointBarSelect.img_escudo.enabled = false;
        }

        if (icons[1] != null)
        {
            pointBarSelect.img_letra.sprite = icons[1];
        }
        else
        {
            Destroy(pointBarSelect.img_letra.gameObject);
        }
    }

    public bool isAliado()
    {
        

        return hero.observer.characterTeam == ActionNetManager.LocalPlayerLobby().id_team;
    }

    public void UpdatePointsBars()
    {


        // On a change, the old fraction becomes the start of the danger slide and the trailing
        // animation is flagged.
        if (CurrentPorcent != last_porcent)
        {
            last_porcent_danger_last = last_porcent;

            last_porcent = CurrentPorcent;

            pointBarSelect.CurrentHitPoint.fillAmount = last_porcent;

            dangerProgress = true;
        }

        // Energy is read and shown only on the ally bar.
        if ( player_aliado && hero.GetEnergy() != last_energy)
        {
            last_energy = hero.GetEnergy();

            energyRatio = last_energy / hero.GetMaxEnergy();

            pointBarSelect.CurrentEnergyPoint.fillAmount = energyRatio;
        }
    }

    void LateUpdate()
    {

        if (ready)
        {
            // Each state change plays its clip once from time 0: show when points go above zero,
            // hide when they drop to zero or below.
            if (!bar_show)
            {
                if (hero.GetPoint() > 0)
                {
                    bar_show = true;

                    anima.Play("point_bar_show", 0, 0f);
                }
            }
            else if (hero.GetPoint() <= 0)
            {
                bar_show = false;

                anima.Play("point_bar_hide", 0, 0f);
            }

            UpdatePointsBars();

            if (dangerProgress)
            {
                ChangeLife();
            }

            
        }


    }

    public float velocidad = 1;
    public void ChangeLife()
    {



        // The fill moves velocidad per second; with velocidad 1, a drop from 0.8 to 0.5 takes 0.3
        // s.
        current_porcent_danger = Mathf.MoveTowards(current_porcent_danger, last_porcent, velocidad*Time.deltaTime);

        pointBarSelect.CurrentHitDanger.fillAmount = current_porcent_danger;

        // t is the share of the slide still left: 1 at the start, 0 at the end. For a drop from
        // 0.8 to 0.5 with the fill at 0.65, t = 0.15 / 0.3 = 0.5, and the gradient is sampled
        // there. When health rose, last is not above 0.001, so t stays 0.
        float current = current_porcent_danger - last_porcent;

        float last = last_porcent_danger_last - last_porcent;

        float t = 0;

        if (last > 0.001f)
        {
            t = current / last;

        }

        pointBarSelect.CurrentHitDanger.color = color.Evaluate(t);

        // MoveTowards returns the target exactly once it is within one step, so this equality is
        // reached.
        if (current_porcent_danger == last_porcent)
        {
            dangerProgress = false;
        }



    }




}
