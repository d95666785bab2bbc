/*
 * Keeps per-player kill statistics for a match, grouped by team, and drives the end-game and quick
 * statistics panels. HeroContend reports each new observer. Players, and AI observers of the
 * Player type, get a statistics entry and join their team's group; their death event is wired to
 * the killer panels and to a re-sort here. Creeps and structures are only wired to the killer
 * panel. Groups are kept ordered by score, so their list index doubles as the rank read by
 * GetRank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ObserversStatistics : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other components read it from their own Start.
    /// </summary>
    public static ObserversStatistics instance;

    private ControllerVictory controllerVictory;
    public Game_PanelEndGame panelEndGame;
    public List<DataGrupHeroStadistics> data_grup_hero;
    public List<DataHeroStatistics> data_heros;
    public List<DataHeroStatistics> eliminate_heros;
    
    [HideInInspector]
    public PanelGame_KillerController killerController;
    [HideInInspector]
    public PanelGame_KillerMessageController killerMessageController;
    /// <summary>
    /// Once true, the quick, disconnect and hide panel calls are ignored, so the end-game panel
    /// stays up.
    /// </summary>
    public bool statisticsEndGame;
    /// <summary>
    /// Stays true until any registered player dies; the rank display shows a dash until then.
    /// </summary>
    public bool noDeath;

    void Awake()
    {
        instance = this;
        // The end-game statistics show this match's groups, also when it is left before its end.
        ControllerStatisticsEndGame.grup_hero_statistics = data_grup_hero;
    }
    void Start()
    {
        statisticsEndGame = false;
        noDeath = true;
        panelEndGame.gameObject.SetActive(false);
        killerController = PanelGame_KillerController.instance;
        killerMessageController = FindObjectOfType<PanelGame_KillerMessageController>();
        controllerVictory = FindObjectOfType<ControllerVictory>();
        GameEvent.AddEventEndGame(new EventEndGame(EventEndGame));
        HeroContend.instance.AddEventNewObserver(OnNewObserver);
        HeroContend.instance.onRemoveObserver += EliminatedObserver;
    }
    public void OnNewObserver(NetObserver observer)
    {
        NetObserverPlayer obP = observer as NetObserverPlayer;
        if (obP != null)
        {
            AddObserverPlayer(obP);
            return;
        }
        NetObserverIA obIA = observer as NetObserverIA;
        if (obIA != null)
        {
            switch (obIA.typeIA)
            {
                case TypeIA.Player:
                    AddObserverPlayer(observer);
                    break;
                case TypeIA.Creep:
                    AddObserverCrep(observer);
                    break;
                case TypeIA.Structure:
                    AddObserverCrep(observer);
                    break;
            }
        }
    }
    void EventEndGame(int theam_victory)
    {
        ControllerStatisticsEndGame.grup_hero_statistics = data_grup_hero;
    }
    
    public void AddObserverCrep(NetObserver observer)
    {
        // The server and clients wire different killer panel handlers to the same death event.
        if (NetworkServer.active) { observer.eventHeroDead += killerController.HeroDeadOnServer; }
        else { observer.eventHeroDead += killerController.HeroDeadOnClient; }
    }
    public void AddObserverPlayer(NetObserver observer)
    {
        DataHeroStatistics d_observer = new DataHeroStatistics(observer);
        data_heros.Add(d_observer);
        AddGrup(d_observer);
        if (NetworkServer.active) { observer.eventHeroDead += killerController.HeroDeadOnServer; }
        else { observer.eventHeroDead += killerController.HeroDeadOnClient; }
        observer.eventHeroDead += killerMessageController.EventHeroDead;
        observer.eventHeroDead += EventHeroDead;
    }
    public void EventHeroDead(DataHeroDead dhd)
    {
        noDeath = false;
        OrdenarEstadisticas();
    }
    public void EliminatedObserver(NetObserver observer)
    {
        // Returning right after Remove stops the foreach before it reads the changed list, which
        // would otherwise throw. Only the first matching entry is moved.
        foreach (DataHeroStatistics d_h in data_heros)
        {
            if (d_h.observer == observer)
            {
                eliminate_heros.Add(d_h);
                data_heros.Remove(d_h);
                return;
            }
        }
    }

    public void MostrarEstadisticasEndGame(bool LocalVictoria, int teamVictory, float delayShowPanel = 1)
    {
        // This is set before the delay, so calls that arrive while the panel is pending are
        // already ignored.
        statisticsEndGame = true;
        // The panel display is handed to CoroutineLive.Start together with delayShowPanel, which
        // defaults to 1.
        CoroutineLive.Start(
            delegate () {
                panelEndGame.Mostrar(data_grup_hero, LocalVictoria, teamVictory);
            },
            delayShowPanel);
    }

    public void MostrarEstadisticasDisconnected()
    {
        if (!statisticsEndGame) panelEndGame.MostrarDisconnect(data_grup_hero);
    }

    public void MostrarEstadisticasRapidas()
    {
        if (!statisticsEndGame)
        {
            OrdenarEstadisticas();
            panelEndGame.MostrarRapido(data_grup_hero);
        }
    }
    public void OcultarEstadisticas()
    {
        if (!statisticsEndGame) panelEndGame.Ocultar();
    }
    public void AddGrup(DataHeroStatistics d_hero)
    {
        foreach (DataGrupHeroStadistics d_grp in data_grup_hero)
        {
            // A hero joins the first group with the same characterTeam; the first hero of a team
            // creates that group instead.
            if (d_grp.characterTeam == d_hero.observer.characterTeam) { d_grp.integrants.Add(d_hero); return; }
        }
        data_grup_hero.Add(new DataGrupHeroStadistics(d_hero, d_hero.observer.characterTeam));
    }

    public int GetRank(int team)
    {
        // The rank is the 1-based position in the current group order, so it is meaningful only
        // after OrdenarEstadisticas. A result of -1 means the team has no group.
        for (int i = 0; i < data_grup_hero.Count; i++)
        {
            if (team == data_grup_hero[i].characterTeam) return i+1;
        }
        return -1;
    }

    public DataHeroStatistics GetDataHeroStatistics(uint netIdObserver)
    {

        foreach (DataHeroStatistics data in data_heros)
        {
            // Looks up the entry by network id; returns null for ids not in data_heros, including
            // eliminated observers.
            if (data.observer.netId.Value == netIdObserver) return data;
        }
        return null;
    }
    public DataGrupHeroStadistics GetDataGroupStatistics(int characterTeam)
    {
        // Matches on the team of any member rather than on the group's own characterTeam, and
        // returns the first hit or null.
        foreach (DataGrupHeroStadistics dgh in data_grup_hero)
        {
            foreach (DataHeroStatistics data in dgh.integrants)
            {
                if (data.team == characterTeam) return dgh;
            }
        }
        return null;
    }

    public void Salir()
    { FindObjectOfType<GameController>().ExitGame(); }
    //ordena las estadisticas de mayor a menor
    //casos espesiales va a poner el primero dependiendo el caso
    //team victory = primero equipo victorioso
    public void OrdenarEstadisticas(int teamVictory = -1)
    {
        ModeVictory mv = controllerVictory.DataMapConfig.mode_victory;
        // Exchange sort, descending by Evaluate under the map's victory mode. Scores [3,7,5]
        // become [7,3,5] after i=0 and [7,5,3] after i=1. A pair swaps only when the earlier score
        // is strictly lower.
        for (int i = 0; i < data_grup_hero.Count; i++)
        {
            for (int j = i + 1; j < data_grup_hero.Count; j++)
            {
                if (data_grup_hero[i].Evaluate(mv) < data_grup_hero[j].Evaluate(mv))
                {
                    DataGrupHeroStadistics aux = data_grup_hero[i];
                    data_grup_hero[i] = data_grup_hero[j];
                    data_grup_hero[j] = aux;
                }
            }
        }

        // When a winning team is given, its group is moved to the front regardless of its score.
        if(teamVictory != -1)
        {
            DataGrupHeroStadistics data_victory = GetDataGroupStatistics(teamVictory);
            if(data_victory != null)
            {
                data_grup_hero.Remove(data_victory);
                data_grup_hero.Insert(0, data_victory);
            }
        }

        // The members of every group are then sorted the same way.
        foreach(DataGrupHeroStadistics dgs in data_grup_hero)
        {
            OrdenarIntegrans(dgs);
        }
    }
    public void OrdenarIntegrans(DataGrupHeroStadistics group)
    {
        ModeVictory mv = controllerVictory.DataMapConfig.mode_victory;
        // Same descending exchange sort as for groups, applied to one group's members by their own
        // Evaluate.
        for (int i = 0; i < group.integrants.Count; i++)
        {
            for (int j = i + 1; j < group.integrants.Count; j++)
            {
                if (group.integrants[i].Evaluate(mv) < group.integrants[j].Evaluate(mv))
                {
                    DataHeroStatistics aux = group.integrants[i];
                    group.integrants[i] = group.integrants[j];
                    group.integrants[j] = aux;
                }
            }
        }
    }
}
