// The project's ControllerStatisticsEndGame, missing from the scripts: what the match leaves for
// the "StatisticsEndGame" scene (GameController, ObserversStatistics and ControllerVictory set it).
using System.Collections.Generic;

public static class ControllerStatisticsEndGame
{
    public static bool isServer;
    public static List<DataGrupHeroStadistics> grup_hero_statistics;
    public static SceneRedirect redirect;
}
