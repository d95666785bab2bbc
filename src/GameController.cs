/*
 * Tracks the match phase in a static state and handles leaving a match. Start hooks a disconnect
 * handler that shows statistics, and registers InitGame so the state becomes InGame when the game
 * starts. ExitGame marks the game as closing, then after a transition either stops the server, or
 * stops the client and loads the statistics scene.
 */
using HeroesBattleRoyale.Core.Networking;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour
{
    ObserversStatistics observersStatistics;

    public static GameState state = GameState.InLoading;
    private void Awake()
    {
        state = GameState.InLoading;
    }

    // Start is called before the first frame update
    void Start()
    {
        observersStatistics = ObserversStatistics.instance;
        ActionNetManager.instance.onClientDisconect += EventClientDisconect;

        GameEvent.AddEventInitGame(InitGame);
    }

    public void EventClientDisconect()
    {
        observersStatistics.MostrarEstadisticasDisconnected();
    }

    public void InitGame()
    {
        state = GameState.InGame;
    }

    public void ExitGame()
    {
        state = GameState.ClosingGame;
        // Resets the time scale to normal in case the match left it changed.
        Time.timeScale = 1;
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            ControllerStatisticsEndGame.isServer = NetworkServer.active;

            if (NetworkServer.active)
            {
                ActionNetManager.instance.ServerStopOnGame();
            }
            else
            {
                ActionNetManager.instance.StopClient();
                SceneManager.LoadScene("StatisticsEndGame", LoadSceneMode.Single);
            }
        }, 20f, false);
    }

    private void OnDestroy()
    {
        // Unity's null check guards against the network manager having been destroyed first.
        if (ActionNetManager.instance)
        {
            ActionNetManager.instance.onClientDisconect -= EventClientDisconect;
        }
    }
}
