/*
 * Shows the local player's team rank from ObserversStatistics. It shows a dash before any player
 * has died or while the local entry is unknown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextRank : MonoBehaviour
{
    public Text text;
    private DataHeroStatistics statisticsLocal;
    private ObserversStatistics observersStatistics;

    void Start()
    {
        text.text = "0";
        observersStatistics = ObserversStatistics.instance;
        GameEvent.AddEventInitGame(InitGame);
    }
    void InitGame()
    {
        CoroutineLive.Start(
            HeroContend.LocalObserverPlayerActive(
                delegate (NetObserverPlayer localObserver) {
                    statisticsLocal = observersStatistics.GetDataHeroStatistics(localObserver.netId.Value);
                })

            );
    }
    void Update()
    {
        if(statisticsLocal != null && observersStatistics != null && !observersStatistics.noDeath)
        {
            // GetRank gives the 1-based position of the team in the current sorted group order.
            text.text = observersStatistics.GetRank(statisticsLocal.team).ToString();
        }
        else
        {
            text.text = "-";
        }
    }
}
