/*
 * Holds three one-shot match events as static latches: scene loaded, game initialised and game
 * ended. Each Add method runs the handler at once if its event has already fired, and otherwise
 * queues it, so late subscribers are still called. Awake on a new component clears every flag and
 * handler for a fresh match. The end event also carries the winning team index.
 */
using System;
using HeroesBattleRoyale.Core.Networking;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Eventos Unicos de GamePlay
/// </summary>
public class GameEvent : MonoBehaviour
{
    #region EventLoadScene
    static bool loadScene;

    static Action eventLoadScene = null;

    private void Awake()
    {
        AwakeLoadScene();
        AwakeInitGame();
        AwakeEndGame();
    }

    void AwakeLoadScene()
    {
        loadScene = false;
        eventLoadScene = null;
    }

    public static bool IsLoadScene
    {
        get
        {
            return GameEvent.loadScene;
        }
    }

    /// <summary>
    /// A handler added after ApplyLoadScene is invoked right away and not stored, so a later
    /// ApplyLoadScene will not call it again.
    /// </summary>
    internal static void AddEventLoadScene(Action action)
    {
        if (loadScene)
        {
            action.Invoke();
        }
        else
        {
            eventLoadScene += action;
        }
    }

    internal static void RemoveEventLoadScene(Action action)
    {
        eventLoadScene -= action;
    }

    public static void ApplyLoadScene()
    {
        loadScene = true;
        if (GameEvent.eventLoadScene != null)
            GameEvent.eventLoadScene();
    }

    #endregion

    #region EventInitGame

    static bool initGame;
    static Action eventInitGame;

    void AwakeInitGame()
    {
        initGame = false;
        eventInitGame = null;
    }

    public static bool IsInitGame
    {
        get
        {
            return GameEvent.initGame;
        }
    }

    internal static void AddEventInitGame(Action action)
    {
        if (initGame)
        {
            action.Invoke();
        }
        else
        {
            eventInitGame += action;
        }
    }

    internal static void RemoveEventInitGame(Action action)
    {
        eventInitGame -= action;
    }

    public static void ApplyInitGame()
    {
        initGame = true;
        if (GameEvent.eventInitGame != null)
            GameEvent.eventInitGame();
    }

    #endregion

    #region EventEndGame

    static EventEndGame eventEndGame;

    static bool endGame;
    static int teamVictory;

    void AwakeEndGame()
    {
        endGame = false;
        eventEndGame = null;
        // -1 marks that no winner is known yet.
        teamVictory = -1;
    }

    public static bool IsEndGame
    {
        get
        {
            return endGame;
        }
    }

    /// <summary>
    /// Only the first call counts and later calls are ignored, so the winner stored and passed to
    /// handlers is the first one reported.
    /// </summary>
    public static void EndGame(int team_victory)
    {
        if (!endGame)
        {
            endGame = true;
            teamVictory = team_victory;

            if (eventEndGame != null)
                eventEndGame(teamVictory);
        }
    }

    /// <summary>
    /// Late handlers receive the stored winner immediately.
    /// </summary>
    public static void AddEventEndGame(EventEndGame action)
    {
        if (!endGame)
        {
            eventEndGame += action;
        }
        else
        {
            action(teamVictory);
        }
    }

    public static void RemoveEventEndGame(EventEndGame action)
    {
        if (eventEndGame != null)
            eventEndGame -= action;
    }

    #endregion
}
