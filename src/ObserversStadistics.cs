/*
 * Collects per-hero kill and death counts for a match, groups heroes by team, and keeps both teams
 * and members ranked by a score that depends on the map's victory mode. AddObserverPlayer creates
 * a DataHeroStadistics record, files it in its team group, and subscribes kill-feed, message and
 * re-sort handlers to the observer's death event. Each death re-sorts groups and members, so
 * GetRank follows the latest scores. The end-game panel is driven from here, and once the final
 * statistics are shown, the quick, disconnect and hide calls no longer touch it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One hero's statistics record; identity fields are copied from the observer once, at
/// construction, so later changes to its team or nickname are not seen here, while the observer
/// reference itself is kept for lookups.
/// </summary>
[System.Serializable]
public class DataHeroStadistics
{
    public NetObserver observer;
    
    public int team;
    public int index_ranura;
    public short index_hero;
    public uint netId;
    public string nick_name;
    
    public int count_dead;
    public int count_killer_hero;
    public int count_killer_crep;

    public DataHeroStadistics(NetObserver observer)
    {
        count_dead = 0;
        count_killer_hero = 0;
        count_killer_crep = 0;

        index_ranura = observer.characterSimbol;
        index_hero = observer.index_hero;
        netId = observer.netId.Value;
        nick_name = observer.nickName;
        team = observer.characterTeam;
        this.observer = observer;
    }

    /// <summary>
    /// Survival and Aventura score creep kills and LastStand, TimeOut and Deathmatch score hero
    /// kills, each at 1000 points minus 50 per death; for example 3 creep kills and 2 deaths in
    /// Survival give 3000 - 100 = 2900. Any other mode scores 0, so every hero ties.
    /// </summary>
    public float Evaluate(ModeVictory modeVictory)
    {
        switch (modeVictory)
        {
            case ModeVictory.Survival:
                return count_killer_crep * 1000 - count_dead * 50;
            case ModeVictory.Aventura:
                return count_killer_crep * 1000 - count_dead * 50;
            case ModeVictory.LastStand:
                return count_killer_hero * 1000 - count_dead * 50;
            case ModeVictory.TimeOut:
                return count_killer_hero * 1000 - count_dead * 50;
            case ModeVictory.Deathmatch :
                return count_killer_hero * 1000 - count_dead * 50;
        }


        return 0;
    }

}

public class ObserversStadistics : MonoBehaviour {

    ControllerVictory controllerVictory;
    GameMenu gameMenu;
    

    public Game_PanelEndGame panelEndGame;

    public List<DataGrupHeroStadistics> data_grup_hero;
    public List<DataHeroStadistics> data_heros;
    /// <summary>
    /// Filled by EliminatedObserver; those heroes stay in their team group, because only data_heros
    /// is changed.
    /// </summary>
    public List<DataHeroStadistics> eliminate_heros;

    [HideInInspector]
    public PanelGame_KillerController killerController;
    [HideInInspector]
    public PanelGame_KillerMessageController killerMessageController;

    /// <summary>
    /// Once MostrarEstadisticasEndGame sets this, only Start sets it back to false.
    /// </summary>
    public bool statisticsEndGame;
    /// <summary>
    /// Cleared by the first hero death; Start sets it back to true.
    /// </summary>
    public bool noDeath;
    public GameMenu GetGameMenu()
    {
        // Looks the menu up only when the cached reference is missing; Unity's object truth test
        // also treats a destroyed menu as missing.
        if (!gameMenu)
        {
            gameMenu = FindObjectOfType<GameMenu>();
        }
        return gameMenu;
    }
    /// <summary>
    /// Fills the controller references that AddObserverCrep, AddObserverPlayer and
    /// OrdenarEstadisticas dereference, so those calls rely on Start having run first.
    /// </summary>
    void Start () {
        statisticsEndGame = false;
        noDeath = true;
        panelEndGame.gameObject.SetActive(false);
        killerController = FindObjectOfType<PanelGame_KillerController>();
        killerMessageController = FindObjectOfType<PanelGame_KillerMessageController>();
        gameMenu = FindObjectOfType<GameMenu>();
        controllerVictory = FindObjectOfType<ControllerVictory>();
        

        HeroContend.AddEventEndGame(EventEndGame);
    }
    void EventEndGame(int theam_victory)
    {
    
        // Hands over the list reference, not a copy, so any later re-sorting here is also seen
        // through the static field.
        ControllerStatisticsEndGame.grup_hero_statistics = data_grup_hero;
        
    }

    /// <summary>
    /// Creeps are only wired to the kill feed and get no statistics record or re-sort handler; the
    /// handler is chosen by whether this instance is running the server.
    /// </summary>
    public void AddObserverCrep(NetObserver observer)
    {
        if (NetworkServer.active)
        {
            observer.eventHeroDead += killerController.HeroDeadOnServer;
        }
        else
        {
            observer.eventHeroDead += killerController.HeroDeadOnClient;
        }
    }
    public void AddObserverPlayer(NetObserver observer)
    {
        // Registering the same observer twice adds two records and subscribes every handler twice.
        DataHeroStadistics dh = new DataHeroStadistics(observer);
        data_heros.Add(dh);
        AddGrup(dh);

        if (NetworkServer.active)
        {
            observer.eventHeroDead += killerController.HeroDeadOnServer;
        }else
        {
            observer.eventHeroDead += killerController.HeroDeadOnClient;               
        }
        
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
        // The break right after Remove is required, because continuing a foreach over a list after
        // changing it throws InvalidOperationException; only the first matching record is moved.
        foreach(DataHeroStadistics dh in data_heros)
        {
            if(dh.observer == observer)
            {
                eliminate_heros.Add(dh);
                data_heros.Remove(dh);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the groups in their current order without re-sorting first, unlike
    /// MostrarEstadisticasRapidas.
    /// </summary>
    public void MostrarEstadisticasEndGame(bool LocalVictoria)
    {
        
        statisticsEndGame = true;
        panelEndGame.Mostrar(data_grup_hero, LocalVictoria);
    }

    public void MostrarEstadisticasDisconnected()
    {
        if (!statisticsEndGame)
        {
            panelEndGame.MostrarDisconnect(data_grup_hero);
        }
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
        if (!statisticsEndGame)
        {
            panelEndGame.Ocultar();
        }
    }

   
    public void AddGrup(DataHeroStadistics d_hero)
    {

        // Appends the hero to the group with a matching team; if there is none, a new group is
        // created from this hero, so group order is team arrival order until the first sort.
        foreach (DataGrupHeroStadistics grup in data_grup_hero)
        {
            if (grup.characterTeam == d_hero.observer.characterTeam)
            {
                grup.integrants.Add(d_hero);
                return;
            }
        }
        data_grup_hero.Add(new DataGrupHeroStadistics(d_hero,d_hero.observer.characterTeam));        
    }
    
    /// <summary>
    /// Returns the 1-based position of the team's group in the current order, e.g. 1 for the
    /// leading team after a sort, or -1 when no group has that team.
    /// </summary>
    public int GetRank(int team)
    {
        for(int i = 0; i < data_grup_hero.Count; i++)
        {
            if(team == data_grup_hero[i].characterTeam)
            {
                return i+1;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Searches only the active heroes, so a hero moved out by EliminatedObserver yields null.
    /// </summary>
    public DataHeroStadistics GetDataHeroStadistics(uint netIdObserver)
    {
        foreach(DataHeroStadistics d_h in data_heros)
        {
            if(d_h.observer.netId.Value == netIdObserver)
            {
                return d_h;
            }
        }
        return null;
    }

    /// <summary>
    /// Exits through the first GameController found in the scene at call time.
    /// </summary>
    public void Salir()
    {
        FindObjectOfType<GameController>().ExitGame();
    }

    /// <summary>
    /// Descending exchange sort: for each slot i, any later group that scores higher is swapped in,
    /// so slot i ends with the highest remaining score, and equal scores are never swapped. Example
    /// scores [5, 9, 7]: at i=0, 9 is swapped in, giving [9, 5, 7]; at i=1, 7 is swapped in, giving
    /// [9, 7, 5]. Each group's members are then sorted the same way.
    /// </summary>
    public void OrdenarEstadisticas()
    {
        ModeVictory modeVictory = controllerVictory.DataMapConfig.mode_victory;

        for(int i = 0; i < data_grup_hero.Count;i++)
        {
            for(int j = i+1; j < data_grup_hero.Count; j++)
            {
                if(data_grup_hero[i].Evaluate(modeVictory) < data_grup_hero[j].Evaluate(modeVictory))
                {
                    DataGrupHeroStadistics data_aux = data_grup_hero[i];
                    data_grup_hero[i] = data_grup_hero[j];
                    data_grup_hero[j] = data_aux;
                }
            }
        }

        foreach (DataGrupHeroStadistics dgh in data_grup_hero)
        {
            OrdenarIntegrans(dgh);
        }
    }

    /// <summary>
    /// The same descending exchange sort over one group's members; Evaluate is recomputed on every
    /// comparison rather than cached.
    /// </summary>
    public void OrdenarIntegrans(DataGrupHeroStadistics group)
    {
        ModeVictory modeVictory = controllerVictory.DataMapConfig.mode_victory;

        for (int i = 0; i < group.integrants.Count; i++)
        {
            for (int j = i + 1; j < group.integrants.Count; j++)
            {
                if (group.integrants[i].Evaluate(modeVictory) < group.integrants[j].Evaluate(modeVictory))
                {
                    DataHeroStadistics data_aux = group.integrants[i];
                    group.integrants[i] = group.integrants[j];
                    group.integrants[j] = data_aux;
                }
            }
        }
    }
}
