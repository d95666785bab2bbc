/*
 * Drives one portrait slot for a hero. SetHero assigns the hero, and once its hero is active the
 * slot fills in the icon, team gem sprites and level, then shows itself. LateUpdate then follows
 * the hero's death, elimination and auto-revive state and updates the health and energy bars,
 * hiding the slot when it has no hero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_Target_Player : MonoBehaviour
{
    public PanelGame_LimitFill vida_fill;
    public PanelGame_LimitFill energia_fill;

    public Image img_base;
    public Image img_hero;
    public Image img_select;
    public Image img_escudo;
    public Image img_runa;
    public GameObject autoRevive;
    public Image img_hero_eliminate;
    public Text level;
    public PanelGame_TargetDeadTime targetDeadTime;

    public NetObserver hero;
    [HideInInspector]
    public bool targetEnable;

    public PanelGame_TargetsController targets_controller;

    public void SetHero(NetObserver hero)
    {
        QuitSelect();
        this.hero = hero;
        CoroutineLive.Start(LoadTarget());
    }

    IEnumerator LoadTarget()
    {
        yield return new WaitUntil(hero.IsHeroActive);

        img_hero.sprite = targets_controller.getIconoHero(hero.Hero().Observer().index_hero);
        Sprite[] gema = targets_controller.UiRanuraDB.getIconoGema(hero.characterTeam, hero.characterSimbol);

        // Sets the current level first, then follows later level-ups.
        HeroLevelUp(hero.level);
        hero.eventLevelUp += HeroLevelUp;

        // Index 0 feeds the shield image and index 1 the rune image, so the lookup must return at
        // least two sprites.
        img_escudo.sprite = gema[0];
        img_runa.sprite = gema[1];

        gameObject.SetActive(true);
    }

    void HeroLevelUp(int level)
    {
        this.level.text = level.ToString();
    }

    public void SelectTarget()
    {
        targets_controller.TargetSelect(this);
    }

    public void InitDisable()
    {
        hero = null;
        targetEnable = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The ally flag is accepted, but the highlight looks the same either way.
    /// </summary>
    public void Select(bool ally)
    {
        img_select.gameObject.SetActive(true);
    }

    public void QuitSelect()
    {
        img_select.gameObject.SetActive(false);
    }

    public void EnableTarget(bool enable)
    {
        targetEnable = enable;

        if (enable)
        {
            img_hero_eliminate.gameObject.SetActive(false);
            targetDeadTime.gameObject.SetActive(false);
        }
        else
        {
            TargetDead();
        }
    }

    void LateUpdate()
    {

        if (hero)
        {
            // targetEnable tracks the last seen alive state, so EnableTarget runs only when the
            // hero dies or comes back.
            if (!targetEnable)
            {
                if (!hero.IsDead())
                {
                    EnableTarget(true);
                }
            }
            else
            {
                if (hero.IsDead())
                {
                    EnableTarget(false);
                }
            }

            if (!hero.IsDead())
            {
                NetObserver o = hero;
                // Bars take fractions of the maximum; 350 of 500 hit points gives 0.7.
                float porcent_vida = (float)o.net_hitPoint / (float)o.net_maxHitPoint;
                vida_fill.setPorcent(porcent_vida);
                float porcent_energia = (float)o.net_energyPoint / (float)o.net_maxEnergyPoint;
                energia_fill.setPorcent(porcent_energia);
            }

            // Once shown, the eliminated mark stays until EnableTarget(true) hides it.
            if (!img_hero_eliminate.gameObject.activeSelf)
            {
                if (hero.IsEliminated())
                {
                    img_hero_eliminate.gameObject.SetActive(true);
                }
            }

            // The auto-revive marker is toggled only when it differs from the hero's flag.
            if (autoRevive)
            {
                if (!autoRevive.activeSelf && hero.triggerAutoRevive)
                {
                    autoRevive.SetActive(true);
                }
                else if (autoRevive.activeSelf && !hero.triggerAutoRevive)
                {
                    autoRevive.SetActive(false);
                }
            }
        }
        else
        {
            // A slot without a hero hides itself, which also stops its LateUpdate.
            gameObject.SetActive(false);
        }
    }

    public void TargetDead()
    {
        energia_fill.setPorcent(0);
        vida_fill.setPorcent(0);
    }
}
