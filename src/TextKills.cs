/*
 * Shows the local player's kill count: creep kills in Aventura and Survival modes, hero kills
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextKills : MonoBehaviour
{
    public Text text;
    private DataHeroStatistics statisticsLocal;
    private ObserversStatistics observersStatistics;
    private DataMapConfig dataMapConfig;

    void Start()
    {
        text.text = "0";
        observersStatistics = ObserversStatistics.instance;

        GameEvent.AddEventInitGame(InitGame);
    }
    void InitGame()
    {
        dataMapConfig = ActionNetManager.instance.dataMapConfig;
        // The local player's statistics entry is fetched once that player becomes active. Until
        // then, or if no entry is found, the text keeps 0.
        CoroutineLive.Start(
            HeroContend.LocalObserverPlayerActive(
                delegate (NetObserverPlayer localObserver) {
                    statisticsLocal = observersStatistics.GetDataHeroStatistics(localObserver.netId.Value);
                })
            );
    }

    void Update()
    {
        // Refreshed every frame, so the count follows the statistics object directly.
        if (statisticsLocal != null)
        {
            if(dataMapConfig.mode_victory == ModeVictory.Aventura || dataMapConfig.mode_victory == ModeVictory.Survival)
            {
                text.text = statisticsLocal.count_killer_crep.ToString();
            }
            else
            {
                text.text = statisticsLocal.count_killer_hero.ToString();
            }
        }
    }
}
