/*
 * Fills and maintains the hero portrait panel. Awake disables every slot in the left and optional
 * right lists and makes the panel transparent. Start shows the panel when the game begins and
 * hides it for good at game end, and routes new players, selection changes and killer data to the
 * matching slot. Players that arrive before the local player are buffered and placed once it is
 * known, with allies and enemies split between the two lists according to the victory mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeroesBattleRoyale.Core.Networking;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_TargetsController : UI_GamePlay
{
    [Header("Configuraciones")]
    public HeroDB HeroDB;
    public UIRunasDB UiRanuraDB;
    public PanelGame_TargetsList lista_l;
    public PanelGame_TargetsList lista_r;
    public NetObserver localHero;

    public ModeVictory modeVictory;

    /// <summary>
    /// Players seen before the local player, waiting to be placed.
    /// </summary>
    List<NetObserver> resicle_heros = new List<NetObserver>();

    public Action<PanelGame_Target_Player> eventOnSelect;

    /// <summary>
    /// Looks in the left list first and falls back to the right list when it exists.
    /// </summary>
    public PanelGame_Target_Player PanelTargetSelect
    {
        get
        {
            PanelGame_Target_Player target = lista_l.PanelTargetSelect;

            if (target)
            {
                return target;
            }
            else
            {
                if (lista_r)
                {
                    target = lista_r.PanelTargetSelect;

                    if (target)
                    {
                        return target;
                    }
                }
            }
            return null;
        }
    }

    private void Awake()
    {
        modeVictory = ActionNetManager.instance.dataMapConfig.mode_victory;

        lista_l.InitDisable();

        if (lista_r)
        {
            lista_r.InitDisable();
        }

        canvasGroup.alpha = 0;
    }

    private void Start()
    {
        GameEvent.AddEventInitGame(new Action(ShowPanelTarget));

        GameEvent.AddEventEndGame(EventEndGame);

        HeroContend.instance.AddEventNewObserver(OnNewObserver);
        HeroContend.instance.onRemoveObserver += EliminatedObserver;

        TargetLocalPlayerController.instance.onSelect += OnSelectTarget;
        TargetLocalPlayerController.instance.onUnselect += OnDeselectTarget;

        PanelGame_KillerController.instance.onDataKillerPlayerCreated += OnDataKillerPlayerCreated;
    }

    void OnDataKillerPlayerCreated(NetDataKillerPlayer obj)
    {
        // Without this check a null hero would match the first empty slot, whose hero is also
        // null.
        if (obj.hero == null)
            return;

        var targetPlayer = get_PanelTarget_By_Observer(obj.hero);

        if (targetPlayer == null)
            return;

        if (targetPlayer.targetDeadTime == null)
            return;

        targetPlayer.targetDeadTime.SetNetDataKillerPlayer(obj);
    }

    private void OnDestroy()
    {
        // An Action built from the same instance method equals the one added in Start, so this
        // removes it.
        GameEvent.RemoveEventInitGame(new Action(ShowPanelTarget));
    }

    public void ShowPanelTarget()
    {
        gameObject.SetActive(true);
        Show();
    }

    void OnSelectTarget(NetObserver obj)
    {
        PanelGame_Target_Player panelTarget = get_PanelTarget_By_Observer(obj);

        if (panelTarget)
        {
            panelTarget.Select(true);
        }
    }

    void OnDeselectTarget(NetObserver obj)
    {
        var panelTarget = get_PanelTarget_By_Observer(obj);

        if (panelTarget)
        {
            panelTarget.QuitSelect();
        }
    }

    public void TargetSelect(PanelGame_Target_Player target_hero)
    {
        // Only a live hero can be selected; eventOnSelect is raised either way.
        if (target_hero.targetEnable)
        {
            TargetLocalPlayerController.Select(target_hero.hero);
        }

        if (eventOnSelect != null)
            eventOnSelect.Invoke(target_hero);
    }

    public void OnNewObserver(NetObserver observer)
    {
        NetObserverPlayer hero_player = observer as NetObserverPlayer;

        if (hero_player != null)
        {
            AddTargetPlayerLocal(hero_player);
        }
    }

    public void EliminatedObserver(NetObserver observer)
    {
    }

    public void AddTargetPlayerLocal(NetObserver hero_player)
    {
        // Until the local player is known, other players cannot be sorted by team, so they wait in
        // resicle_heros.
        if (!localHero)
        {
            if (hero_player.isLocalPlayer)
            {
                //Recicle heros
                localHero = hero_player;
                // The local hero takes the first left slot; the buffered players are then placed
                // by the branch below, since localHero is now set.
                lista_l.target_hero[0].SetHero(localHero);

                foreach (NetObserver re_h in resicle_heros)
                {
                    AddTargetPlayerLocal(re_h);
                }

                resicle_heros.Clear();
            }
            else
            {
                resicle_heros.Add(hero_player);
                //New hero
            }
        }
        else
        {
            // In Moba mode only allies are shown, all in the left list; enemies get no slot.
            if (modeVictory == ModeVictory.Moba)
            {
                if (hero_player.characterTeam == localHero.characterTeam)
                {
                    lista_l.SetHero(hero_player);
                }
            }
            else
            {
                if (hero_player.characterTeam == localHero.characterTeam)
                {
                    // Allies fill the left list first and overflow to the right one, while enemies
                    // fill the right list first and overflow to the left. With three slots per
                    // side, a fourth ally goes to the right list.
                    if (!lista_l.SetHero(hero_player) && lista_r)
                    {
                        lista_r.SetHero(hero_player);
                    }
                    //Hero aliado
                }
                else
                {
                    if (!(lista_r && lista_r.SetHero(hero_player)))
                    {
                        lista_l.SetHero(hero_player);
                    }
                    //Hero Enemigo
                }
            }
        }
    }

    public void EventEndGame(int theam_victory)
    {
        // Clearing habilitado makes later Show calls do nothing, so the panel stays hidden after
        // the match ends.
        habilitado = false;

        Hide();
    }

    /// <summary>
    /// Linear search through the left slots, then the right ones; returns null when no slot holds
    /// the observer.
    /// </summary>
    public PanelGame_Target_Player get_PanelTarget_By_Observer(NetObserver observer)
    {
        foreach (var item in lista_l.target_hero)
        {
            if (item.hero == observer)
                return item;
        }

        if (lista_r)
        {
            foreach (var item in lista_r.target_hero)
            {
                if (item.hero == observer)
                    return item;
            }
        }

        return null;
    }

    public Sprite getIconoHero(int id_hero)
    {
        // id_hero is an index into HeroDB.AllHero and must be in range.
        return HeroDB.AllHero[id_hero].icono_0;
    }
}

/// <summary>
/// One column of portrait slots; slots are filled in array order, each hero taking the first free
/// position.
/// </summary>
[System.Serializable]
public class PanelGame_TargetsList : MonoBehaviour
{
    public PanelGame_Target_Player[] target_hero;

    public PanelGame_Target_Player PanelTargetSelect
    {
        get
        {
            // Returns the slot showing the current selection, or null when nothing is selected or
            // no slot holds it.
            NetObserver selected = TargetLocalPlayerController.instance.observerSelect;

            if (selected)
            {
                return target_hero.FirstOrDefault(target => target.hero == selected);
            }
            else
            {
                return null;
            }
        }
    }

    public void InitDisable()
    {
        foreach (PanelGame_Target_Player target in target_hero)
        {
            target.InitDisable();
        }
    }

    /// <summary>
    /// Hands out heroes from the front of h_others to empty slots and removes each used hero from
    /// the caller's list; leftover heroes stay in it.
    /// </summary>
    public void SetHeroes(List<NetObserver> h_others)
    {
        foreach (PanelGame_Target_Player target in target_hero)
        {
            SetHeroTarget(target, h_others);
        }
    }

    private void SetHeroTarget(PanelGame_Target_Player target_hero, List<NetObserver> h_others)
    {
        if (!target_hero.hero && h_others.Count > 0)
        {
            target_hero.SetHero(h_others[0]);
            h_others.RemoveAt(0);
        }
    }

    /// <summary>
    /// Puts the hero in the first slot with no hero, and returns false when every slot is taken.
    /// </summary>
    public bool SetHero(NetObserver hero)
    {
        foreach (PanelGame_Target_Player target in target_hero)
        {
            if (SetHeroTarget(target, hero))
                return true;
        }

        return false;
    }

    private bool SetHeroTarget(PanelGame_Target_Player target_hero, NetObserver hero)
    {
        if (!target_hero.hero)
        {
            target_hero.SetHero(hero);
            return true;
        }

        return false;
    }
}
