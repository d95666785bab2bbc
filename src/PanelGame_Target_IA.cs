/*
 * Target panel for an AI hero that keeps itself in step with that hero. SetHero binds the hero,
 * sets its bar letter and shield, and makes clicking the hero in the world select this panel. Each
 * LateUpdate enables the target when the hero is alive and disables it when dead, which drops the
 * controller's selection if this panel held it. Once the hero reference is gone, the panel removes
 * itself from the list and destroys its GameObject.
 */
using UnityEngine;

public class PanelGame_Target_IA : PanelGame_Target {


    public PanelGame_TargetsList_IA panel_game;
    

    public override void SetHero(NetObserver hero)
    {
        // Runs before the hero field is replaced, so the highlight is cleared on the previously
        // bound hero, not the new one.
        QuitSelect();

        this.hero = hero;

        // Assigning replaces any earlier click action on that hero.
        hero.target_observer.action_on_click = () => { SelectTarget(); };

        // The letter is chosen by the hero's slot symbol and the shield by its team.
        hero.Hero()._points_bars.setLetra(targets_controller.UiRanuraDB.getRuna(hero.characterSimbol));
        hero.Hero()._points_bars.setEscudo(targets_controller.UiRanuraDB.getEscudo(hero.characterTeam));

        gameObject.SetActive(true);
    }

    public override void EnableTarget(bool enable)
    {
        targetEnable = enable;

        if (!enable)
        {
            TargetDead();
        }
    }

    public override void InitDisable()
    {
        hero = null;
        targetEnable = false;
        gameObject.SetActive(false);
    }

    public override void Select(bool ally)
    {
        if (hero)
        {
            hero.Hero()._target_select.target(true,ally);
        }
    }

    public override void QuitSelect()
    {
        if (hero)
        {
            hero.Hero()._target_select.target(false, false);
        }
    }

    public override void TargetDead()
    {
        if(targets_controller.target_hero_select == this)
        {
            targets_controller.QuitTarget();
        }
    }

    /// <summary>
    /// EnableTarget is called only on a change of state, so a hero that stays alive or stays dead
    /// triggers nothing on later frames.
    /// </summary>
    void LateUpdate()
    {
        if (hero)
        {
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
        }
        else
        {
            // Unity's truth test is also false once the hero's object is destroyed, so a removed
            // hero ends this panel too.
            removeTargetIA();
        }
    }

    public void removeTargetIA()
    {
        if (targets_controller.target_hero_select == this)
        {
            targets_controller.QuitTarget();
        }

        // Selection is handed back to the controller before the list is told and the object is
        // destroyed.
        gameObject.SetActive(false);
        panel_game.RemoveTargetIA(this);
        Destroy(gameObject);
    }
}
