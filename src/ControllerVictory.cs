/*
 * Decides when a match ends, based on the map's victory mode, and shows the end-game statistics.
 * Start picks the scene to return to afterwards and attaches one checker to the kill panel's death
 * event; TimeOut uses a scheduled clock event instead. Start also registers a client handler for
 * EndGameMsg. The checkers, that handler and ControllerEliminatedEnemies all lead into one of the
 * MostrarEstadisticas methods. These sort the statistics, call GameEvent.EndGame and show the
 * result, and each returns immediately once GameEvent.IsEndGame is set, so repeated triggers end
 * the game only once. Winners may also receive a share of the honor bet.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ControllerVictory:MonoBehaviour
{
    /// <summary>
    /// Reset in Start. VictoryDataSave sets it when a level that unlocks the next world is won in
    /// the last world.
    /// </summary>
    public static bool AdventureVictoryAllWorld = false;
    public Adventure.AdventureDB adventureDB;

    PanelGame_KillerController killerController;
    ObserversStatistics observersStatistics;
    public SpawnReloj spawnReloj;
    public DataMapConfig DataMapConfig
    {
        get
        {
            return ActionNetManager.instance.dataMapConfig;
        }
    }

    public void Start()
    {
        AdventureVictoryAllWorld = false;
        killerController = PanelGame_KillerController.instance;
        observersStatistics = ObserversStatistics.instance;

        if (DataMapConfig.mode_victory == ModeVictory.Aventura)
        {
            ControllerStatisticsEndGame.redirect = SceneRedirect.Adventure;
        }
        else if (DataMapConfig.mode_victory == ModeVictory.Survival)
        {
            ControllerStatisticsEndGame.redirect = SceneRedirect.Survival;
        }
        else
        {
            ControllerStatisticsEndGame.redirect = SceneRedirect.Multyplayer;
        }

        // eventOnDead is assigned with '=', so it replaces any earlier handler rather than adding
        // one. Moba gets no checker here and ends only through EndGameHandler.
        switch (DataMapConfig.mode_victory)
        {
            case ModeVictory.Survival:
                killerController.eventOnDead = VerificarVictoria_Survival;
                break;
            case ModeVictory.Aventura:
                killerController.eventOnDead = VerificarVictoria_Aventura;
                break;
            case ModeVictory.LastStand:
                killerController.eventOnDead = VerificarVictoria_LastStand;
                break;
            // TimeOut ends the game when the clock reaches count_data minutes; for example,
            // count_data 5 fires at 5:00.
            case ModeVictory.TimeOut:
                spawnReloj.scheduledEvent.Add(new ScheduledEvent
                {
                    minute = DataMapConfig.count_data,
                    second = 0,
                    action = MostrarEstadisticas
                });
                break;
            case ModeVictory.Deathmatch:
                killerController.eventOnDead = VerificarVictoria_Deathmatch;
                break;
            case ModeVictory.Moba:
                Debug.Log("ModeVictory Moba");
                break;
        }
        // Needs NetworkManager.singleton.client to exist by the time Start runs.
        NetworkManager.singleton.client.RegisterHandler(EndGameMsg.MsgId, EndGameHandler);
    }

    void EndGameHandler(NetworkMessage netmsg)
    {        
        // In Adventure and Survival, team_victory 0 means victory and any other value means
        // defeat. Moba passes the team number on, and other modes ignore it.
        int answer = netmsg.ReadMessage<EndGameMsg>().team_victory;
        switch (DataMapConfig.mode_victory)
        {
            case ModeVictory.Aventura:
                MostrarEstadisticasAdventure(answer == 0);
                break;
            case ModeVictory.Survival:
                MostrarEstadisticasSurvival(answer==0);
                break;
            case ModeVictory.Moba:
                MostrarEstadisticasMoba(answer);
                break;
            default:
                MostrarEstadisticas();
                break;
        }
    }

    void VerificarVictoria_Survival(DataHeroStatistics kiler, DataHeroStatistics dead)
    {
        // Survival ends here only on the host (NetworkServer.active), as a defeat, when the dead
        // hero is the host's own player.
        if (dead != null && dead.observer)
        {
            if (NetworkServer.active)
            {
                if (dead.observer.isLocalPlayer)
                {
                    MostrarEstadisticasSurvival(false);
                }
            }
        }
    }

    void VerificarVictoria_Aventura(DataHeroStatistics kiler, DataHeroStatistics dead)
    {
        if (dead != null && dead.observer)
        {
            // On the host, the host's own player dying means defeat. On a client without an active
            // server, the death of any hero that is not the local player means defeat.
            if (NetworkServer.active)
            {
                if (dead.observer.isLocalPlayer)
                {
                    MostrarEstadisticasAdventure(false);
                }
            }
            else
            {
                if (!dead.observer.isLocalPlayer)
                {
                    MostrarEstadisticasAdventure(false);
                }
            }
        }
    }

    /// <summary>
    /// A group counts as eliminated when every member has died at least once; the game ends when
    /// exactly one group is left. For example, with groups A (deaths 1,0) and B (deaths 2,3), B is
    /// removed and A remains, so the game ends. A group with no members counts as eliminated.
    /// </summary>
    void VerificarVictoria_LastStand(DataHeroStatistics kiler, DataHeroStatistics dead)
    {
        List<DataGrupHeroStadistics> data = observersStatistics.data_grup_hero;
        // Works on a copy so groups can be removed while the original list is being iterated.
        List<DataGrupHeroStadistics> evaluacion = new List<DataGrupHeroStadistics>(data);

        foreach (DataGrupHeroStadistics grup in data)
        {
            bool condicion = true;
            foreach (DataHeroStatistics dateEvaluacion in grup.integrants)
            {
                if (dateEvaluacion.count_dead == 0)
                {
                    condicion = false;
                }
            }

            if (condicion)
            {
                evaluacion.Remove(grup);
            }
        }

        if (evaluacion.Count == 1)
        {
            MostrarEstadisticas();
        }
    }

    void VerificarVictoria_Deathmatch(DataHeroStatistics kiler, DataHeroStatistics dead)
    {
        List<DataGrupHeroStadistics> data = observersStatistics.data_grup_hero;
        foreach (DataGrupHeroStadistics grup in data)
        {
            // The first group whose hero kills reach count_data ends the game; for example, with
            // count_data 20 it ends on a group's 20th kill.
            if(grup.GetKillsHero() >= DataMapConfig.count_data)
            {
                MostrarEstadisticas();
                break;
            }
        }
    }

    public void MostrarEstadisticas()
    {
        if (GameEvent.IsEndGame) return; 
        // After sorting, data_grup_hero[0] is treated as the winning group for the end-game call
        // and the reward.
        observersStatistics.OrdenarEstadisticas(-1);       

        StartCoroutine(HeroContend.LocalObserverPlayer((localPlayer) =>
        {
            GameEvent.EndGame(observersStatistics.data_grup_hero[0].characterTeam);
            if (localPlayer.characterTeam == observersStatistics.data_grup_hero[0].characterTeam)
            {
                // Only members of the winning team receive honor, which is split by the size of
                // the winning group.
                ApplyRewardGloria(observersStatistics.data_grup_hero[0].integrants.Count);
                observersStatistics.MostrarEstadisticasEndGame(true, localPlayer.characterTeam);
            }
            else
            {
                observersStatistics.MostrarEstadisticasEndGame(false, localPlayer.characterTeam);
            }
        }));
    }

    public void MostrarEstadisticasMoba(int teamVictory)
    {
        if (GameEvent.IsEndGame) return;
        observersStatistics.OrdenarEstadisticas(teamVictory);

        StartCoroutine(HeroContend.LocalObserverPlayer((localPlayer) =>
        {
            GameEvent.EndGame(teamVictory);
            if (localPlayer.characterTeam == teamVictory)
            {
                DataGrupHeroStadistics grupHeroStats = observersStatistics.GetDataGroupStatistics(teamVictory);
                if (grupHeroStats != null)
                {
                    ApplyRewardGloria(grupHeroStats.integrants.Count);
                }
            }            
            // Every player gets the screen with the 5.0f argument; the bool says whether the local
            // team won.
            observersStatistics.MostrarEstadisticasEndGame(localPlayer.characterTeam == teamVictory, teamVictory, 5.0f);
        }));
    }

    public void MostrarEstadisticasSurvival(bool victory)
    {
        if (GameEvent.IsEndGame) return;
        observersStatistics.OrdenarEstadisticas(-1);

        // EndGame receives team 0 on victory and -1 on defeat.
        if (victory)
        {
            GameEvent.EndGame(0);
            observersStatistics.MostrarEstadisticasEndGame(victory, 0);
        }
        else
        {
            GameEvent.EndGame(-1);
            observersStatistics.MostrarEstadisticasEndGame(victory, -1);
        }
    }

    public void MostrarEstadisticasAdventure(bool victory)
    {
        if (GameEvent.IsEndGame) return;
        observersStatistics.OrdenarEstadisticas(-1);

        // Progress is saved before EndGame. SaveVictoryData only writes when the game was won on
        // the server.
        this.SaveVictoryData(victory);

        if (victory)
        {
            GameEvent.EndGame(0);
            observersStatistics.MostrarEstadisticasEndGame(victory, 0);
        }
        else
        {
            GameEvent.EndGame(-1);
            observersStatistics.MostrarEstadisticasEndGame(victory, -1);
        }
    }

    /// <summary>
    /// Only the server broadcasts, on channel 2. Clients, and any call after the game has ended, do
    /// nothing.
    /// </summary>
    public static void EndGameNetwork(int team_victory)
    {
        if (GameEvent.IsEndGame) return;

        Debug.Log("EndGameNetwork");
        if (NetworkServer.active)
        {
            NetworkServer.SendByChannelToAll(EndGameMsg.MsgId, new EndGameMsg { team_victory = team_victory }, 2);
        }
    }

    /// <summary>
    /// Splits the pooled honor bet evenly among the winners with integer truncation; for example,
    /// 100 split among 3 gives 33 each. The popup shows that share minus the map's bet_honor. Both
    /// amounts are then zeroed, so a second call adds nothing.
    /// </summary>
    public void ApplyRewardGloria(int countPlayersVictory)
    {                                  
        if (ActionNetManager.instance.amountBetHonor > 0)        
        {
            int honor = (int)((float)ActionNetManager.instance.amountBetHonor / (float)countPlayersVictory);
            DataStore1.dataUser.recursos.gloria += honor;
            DataStore1.SaveDataUser();
           
            int corrected_honor = honor - ActionNetManager.instance.dataMapConfig.bet_honor;
            Murtiplayer.MultiplayerRewardPopup.showCartel = true;
            Murtiplayer.MultiplayerRewardPopup.honor = corrected_honor;
            Debug.Log($"Recompensa para el cliente [{corrected_honor}]");

            //reset para siguiente nivel
            ActionNetManager.instance.amountBetHonor = 0;
            ActionNetManager.instance.dataMapConfig.bet_honor = 0;
        }
    }
}
