/*
 * Polls every half second after game init until no enemies remain, then asks the ControllerVictory
 * on the same GameObject to show the victory screen. Polling only acts while ComponentEnable is
 * set and WaitForWaves is clear. StartWaitForWaves and EndWaitForWaves change these static flags,
 * and Awake resets them so each new scene starts disabled and waiting. Survival is won when no
 * live AI creeps or AI players are left, and Adventure when AnyEnemy finds none. The coroutine
 * stops after reporting a victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerEliminatedEnemies : MonoBehaviour
{
    ControllerVictory controllerVictory;
    HeroContend heroContend;

    public DataMapConfig DataMapConfig
    {
        get
        {
            return ActionNetManager.instance.dataMapConfig;
        }
    }

    public static bool WaitForWaves;
    public static bool ComponentEnable;         
    public static void StartWaitForWaves()
    {
        WaitForWaves = true;
        ComponentEnable = true;
    }
    public static void EndWaitForWaves()
    {
        WaitForWaves = false;
    }

    void Awake()
    {
        WaitForWaves = true;
        ComponentEnable = false;
    }

    void Start()
    {
        heroContend = HeroContend.instance;
        controllerVictory = GetComponent<ControllerVictory>();
        
        GameEvent.AddEventInitGame(InitGame);        
    }

    void InitGame()
    {
        StartCoroutine(FindEnemy());
    }

    IEnumerator FindEnemy()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (ComponentEnable && !WaitForWaves)
            {
                switch (DataMapConfig.mode_victory)
                {
                    case ModeVictory.Survival:
                        // Entries that are destroyed (compare as null in Unity) or dead are
                        // filtered out before counting.
                        List<NetObserverIA> ia_crep = heroContend.ObserversCrepIA().FindAll(c => c && !c.IsDead());
                        List<NetObserverIA> ia_player = heroContend.ObserversPlayerIA().FindAll(c => c && !c.IsDead());
                        if (ia_crep.Count == 0 && ia_player.Count == 0)
                        {
                            controllerVictory.MostrarEstadisticasSurvival(true);
                            yield break;
                        }
                        break;
                    case ModeVictory.Aventura:
                        if (!AnyEnemy())
                        {
                            controllerVictory.MostrarEstadisticasAdventure(true);
                            yield break;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when some live AI creep or AI player is on a team that no live human player
    /// shares; AI on a living player's team counts as friendly. For example, a creep on team 2 with
    /// players only on team 1 gives true. With no live players at all, the first AI found already
    /// gives true, because Find on an empty list returns null.
    /// </summary>
    bool AnyEnemy()
    {
        List<NetObserverPlayer> ob_player = heroContend.ObserversPlayer().FindAll(p => p && !p.IsDead());
        List<NetObserverIA> ob_crep = heroContend.ObserversCrepIA().FindAll(c => c && !c.IsDead());        
        List<NetObserverIA> ob_plaIa = heroContend.ObserversPlayerIA().FindAll(pia => pia && !pia.IsDead());

        // With no live AI of either kind there are no enemies, whatever players remain.
        if (ob_crep.Count == 0 && ob_plaIa.Count == 0)
        {
            return false;
        }

        foreach (var creep in ob_crep)
        {            
            if (ob_player.Find(m => m.characterTeam == creep.characterTeam) == null)
            {                
                return true;
            }
        }

        foreach (var plaIa in ob_plaIa)
        {            
            if (ob_player.Find(m => m.characterTeam == plaIa.characterTeam) == null)
            {                
                return true;
            }
        }

        return false;
    }
}
