/*
 * Records deaths in the per-hero statistics and, on the server, runs respawn countdowns. Both
 * death handlers look up the victim's and the killer's statistics by network id. A tracked hero
 * victim adds a death to the victim and a hero kill to the killer; any other victim adds a creep
 * kill. Both then raise eventOnDead. The server handler also either spawns a networked countdown
 * for the victim or marks it eliminated, depending on whether the victory mode allows revives. A
 * once-per-second server tick runs the countdowns down and revives heroes when they reach zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PanelGame_KillerController : MonoBehaviour {

    public static PanelGame_KillerController instance;

    public OnHeroDead eventOnDead;

    PanelGame_TargetsController targetsController;

    /// <summary>
    /// Set in Start from the map's victory mode: Survival, Aventura and LastStand give one life,
    /// and every other mode respawns heroes.
    /// </summary>
    public bool revive_infinite = false;

    [Space(20)]
    public NetDataKillerPlayer netDataKillerPlayer_prefab;

    public NetDataKillerPlayerIA netDataKillerPlayerIA_prefab;

    /// <summary>
    /// Countdowns still running on the server; each entry leaves the list when its hero revives.
    /// </summary>
    public List<NetDataKiller> net_data_killer = new List<NetDataKiller>();

    [HideInInspector]
    public ControllerVictory controllerVictory;

    [HideInInspector]
    public ObserversStatistics observersStatistics;

    public System.Action<NetDataKillerPlayer> onDataKillerPlayerCreated;

    void Awake() {
        instance = this;
    }

    void Start() {
        controllerVictory = FindObjectOfType<ControllerVictory>();
        observersStatistics = ObserversStatistics.instance;

        // Only the server runs the countdowns, ticking first one second after Start and then every
        // second.
        if (NetworkServer.active) {
            InvokeRepeating("UpdateDataKiller", 1, 1);
        }

        switch (controllerVictory.DataMapConfig.mode_victory) {
            case ModeVictory.Survival:
                revive_infinite = false;
                break;
            case ModeVictory.Aventura:
                revive_infinite = false;
                break;
            case ModeVictory.LastStand:
                revive_infinite = false;
                break;
            default:
                revive_infinite = true;
                break;
        }
    }

    /// <summary>
    /// On each tick a positive time_dead drops by one through the networked setter, and
    /// UpdateManual is called. At zero or below, the hero revives and its entry is removed, with i
    /// stepped back so the next entry is not skipped. A countdown that starts at 3 revives on the
    /// fourth tick.
    /// </summary>
    public void UpdateDataKiller() {
        for (int i = 0; i < net_data_killer.Count; i++) {
            if (net_data_killer[i].time_dead > 0) {
                NetDataKiller t = net_data_killer[i];
                t.Networktime_dead = (short)(t.time_dead - 1);
                net_data_killer[i].UpdateManual();
            } else {
                net_data_killer[i].Revive();
                net_data_killer.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Updates the counters only; no countdown or elimination happens on the client. A null victim
    /// record means the dead unit is not a tracked hero, so the killer gets a creep kill. A null
    /// killer gets nothing. Either argument passed to eventOnDead may be null.
    /// </summary>
    public void HeroDeadOnClient(DataHeroDead dataHeroDead) {
        DataHeroStatistics dataHeroDeadStatistics = observersStatistics.GetDataHeroStatistics(dataHeroDead.netId_dead);
        DataHeroStatistics dataHeroKillerStatistics = observersStatistics.GetDataHeroStatistics(dataHeroDead.netId_killer);

        if (dataHeroDeadStatistics != null) {
            dataHeroDeadStatistics.count_dead++;
            if (dataHeroKillerStatistics != null) {
                dataHeroKillerStatistics.count_killer_hero++;
            }
        } else {
            if (dataHeroKillerStatistics != null) {
                dataHeroKillerStatistics.count_killer_crep++;
            }
        }

        if (eventOnDead != null) {
            eventOnDead.Invoke(dataHeroKillerStatistics, dataHeroDeadStatistics);
        }
    }

    /// <summary>
    /// Counts deaths and kills the same way as HeroDeadOnClient, and also handles respawn for
    /// tracked heroes.
    /// </summary>
    public void HeroDeadOnServer(DataHeroDead dataHeroDead) {
        DataHeroStatistics dataHeroDeadStatistics = observersStatistics.GetDataHeroStatistics(dataHeroDead.netId_dead);
        DataHeroStatistics dataHeroKillerStatistics = observersStatistics.GetDataHeroStatistics(dataHeroDead.netId_killer);

        if (dataHeroDeadStatistics != null) {
            dataHeroDeadStatistics.count_dead++;
            if (revive_infinite) {
                NetDataKiller nddp = null;
                // Human players and AI heroes use different countdown prefabs, chosen by whether
                // the observer is a NetObserverPlayer.
                if (dataHeroDeadStatistics.observer is NetObserverPlayer) {
                    nddp = Instantiate(netDataKillerPlayer_prefab, transform);
                } else {
                    nddp = Instantiate(netDataKillerPlayerIA_prefab, transform);
                }
                nddp.NetworknetId_hero_dead = dataHeroDead.netId_dead;
                // The countdown length is timeDeadAutoRevive when triggerAutoRevive is set,
                // otherwise timeDead.
                if (dataHeroDeadStatistics.observer.triggerAutoRevive) {
                    nddp.Networktime_dead = dataHeroDeadStatistics.observer.timeDeadAutoRevive;
                } else {
                    nddp.Networktime_dead = dataHeroDeadStatistics.observer.timeDead;
                }
                // The fields are set before NetworkServer.Spawn, so clients receive them with the
                // spawned object.
                nddp.gameObject.SetActive(true);
                net_data_killer.Add(nddp);
                NetworkServer.Spawn(nddp.gameObject);
            } else {
                // With no revives, the hero is marked eliminated and no countdown is created.
                dataHeroDeadStatistics.observer.setEliminated(true);

            }
            if (dataHeroKillerStatistics != null) {
                dataHeroKillerStatistics.count_killer_hero++;
            }
        } else {
            if (dataHeroKillerStatistics != null) {
                dataHeroKillerStatistics.count_killer_crep++;
            }
        }

        if (eventOnDead != null) {
            eventOnDead.Invoke(dataHeroKillerStatistics, dataHeroDeadStatistics);
        }
    }
}
