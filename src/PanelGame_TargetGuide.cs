/*
 * Creates the direction arrows for the local player. It starts hidden, and when the game begins it
 * waits for the local player. It then subscribes to the observer registry, so every existing and
 * future player and creep other than the local one gets a PanelGame_Targ copy coloured by team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_TargetGuide : MonoBehaviour
{
    public Color enemy;
    public Color ally;

    [HideInInspector]
    public NetObserver hero_local;
    public PanelGame_Targ target_prefab;

    public List<PanelGame_Targ> list_targ;

    void Start()
    {
        // The template stays inactive; copies are activated in GenerateTargGuide after their
        // fields are set.
        target_prefab.gameObject.SetActive(false);
        gameObject.SetActive(false);
        GameEvent.AddEventInitGame(new Action(LoadTargetGuide));
    }

    public void LoadTargetGuide()
    {
        gameObject.SetActive(true);

        StartCoroutine(HeroContend.LocalObserverPlayer((NetObserverPlayer localPlayer) =>
        {
            hero_local = localPlayer;

            HeroContend.instance.AddEventNewObserver((NetObserver hero_targ) =>
            {
                if (hero_local == hero_targ)
                {
                    return;
                }

                NetObserverPlayer hero_player = hero_targ as NetObserverPlayer;

                if (hero_player != null)
                {
                    GenerateTargGuide(hero_local, hero_targ);
                }
                else
                {
                    NetObserverIA crep_hero = hero_targ as NetObserverIA;

                    // AI players and structures get no arrow.
                    if (crep_hero != null && crep_hero.typeIA == TypeIA.Creep)
                    {
                        GenerateTargGuide(hero_local, hero_targ);
                    }
                }
            });
        }));
    }

    public void GenerateTargGuide(NetObserver hero_local, NetObserver hero_targ)
    {
        PanelGame_Targ pt = Instantiate(target_prefab, transform);

        list_targ.Add(pt);

        // Resets the copy's position, rotation and scale relative to this panel.
        pt.rt.anchoredPosition = new Vector3(0, 0);
        pt.rt.localEulerAngles = new Vector3(0, 0);
        pt.rt.localScale = new Vector3(1, 1);

        pt.observer_local = hero_local;
        pt.observer_targ = hero_targ;
        // Same team as the local hero uses the ally colour, otherwise the enemy colour.
        pt.img_t.color = hero_local.characterTeam == hero_targ.characterTeam ? ally : enemy;
        pt.gameObject.SetActive(true);
    }
}
