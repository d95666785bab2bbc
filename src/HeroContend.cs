/*
 * Keeps a scene-wide registry of networked observers, with one static instance set in Awake.
 * AddObserver files each new observer into all_observer and into a list by kind (players, AI
 * players, or creeps and structures together), hooks it to the end-game event and notifies
 * subscribers; RemoveObserver undoes the same steps. AddEventNewObserver replays every known
 * observer to a new subscriber before subscribing it. The two coroutines poll the player list
 * until the local player is found, and optionally until its hero is active.
 */
using HeroesBattleRoyale.Core.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HeroContend : MonoBehaviour
{
    public static HeroContend instance;

    Action<NetObserver> onNewObserver;
    public Action<NetObserver> onRemoveObserver;

    [SerializeField]
    List<NetObserverPlayer> player_grup = new List<NetObserverPlayer>();

    [SerializeField]
    List<NetObserverIA> playerIA_grup = new List<NetObserverIA>();

    [SerializeField]
    List<NetObserverIA> crepIA_grup = new List<NetObserverIA>();

    [SerializeField]
    List<NetObserver> all_observer = new List<NetObserver>();

    public static bool IsInstantiated
    {
        get
        {
            return instance != null;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Existing observers are replayed first, so a subscriber sees everyone registered so far and
    /// then every later one through onNewObserver.
    /// </summary>
    public void AddEventNewObserver(Action<NetObserver> newObserver)
    {
        List<NetObserver> observers = all_observer;

        if (observers != null)
        {
            foreach (var item in observers)
            {
                newObserver(item);
            }
        }

        // Removing before adding keeps the same delegate from being subscribed twice; a new lambda
        // never equals an earlier one, so it is not affected.
        if (onNewObserver != null)
        {
            onNewObserver -= newObserver;
        }

        onNewObserver += newObserver;
    }

    public List<NetObserver> AllObservers()
    {
        return all_observer;
    }

    public List<NetObserverPlayer> ObserversPlayer()
    {
        return player_grup;
    }

    public List<NetObserverIA> ObserversPlayerIA()
    {
        return playerIA_grup;
    }

    public List<NetObserverIA> ObserversCrepIA()
    {
        return crepIA_grup;
    }

    /// <summary>
    /// Skipped when there is no instance or the observer is already registered, so duplicate
    /// registrations do nothing.
    /// </summary>
    public static void AddObserver(NetObserver hero)
    {
        if (instance && !instance.all_observer.Contains(hero))
        {
            GameEvent.AddEventEndGame(hero.EventEndGame);

            // Subscribers are notified before the observer is put in any list, so during the
            // callback all_observer does not contain it yet.
            if (instance.onNewObserver != null)
            {
                instance.onNewObserver(hero);
            }

            NetObserverPlayer hero_player = hero as NetObserverPlayer;

            if (hero_player != null)
            {
                instance.player_grup.Add(hero_player);
            }
            else if (hero is NetObserverIA)
            {
                switch (((NetObserverIA)hero).typeIA)
                {
                    case TypeIA.Player:
                        instance.playerIA_grup.Add(hero as NetObserverIA);
                        break;
                    case TypeIA.Creep:
                        instance.crepIA_grup.Add(hero as NetObserverIA);
                        break;
                    // Structures share the creep list.
                    case TypeIA.Structure:
                        instance.crepIA_grup.Add(hero as NetObserverIA);
                        break;
                }
            }

            instance.all_observer.Add(hero);
        }
    }

    public static void RemoveObserver(NetObserver hero)
    {
        if (instance)
        {
            GameEvent.RemoveEventEndGame(hero.EventEndGame);

            NetObserverPlayer hero_player = hero as NetObserverPlayer;

            if (hero_player != null)
            {
                instance.player_grup.Remove(hero_player);
            }
            else if (hero is NetObserverIA)
            {
                switch (((NetObserverIA)hero).typeIA)
                {
                    case TypeIA.Player:
                        instance.playerIA_grup.Remove(hero as NetObserverIA);
                        break;
                    case TypeIA.Creep:
                        instance.crepIA_grup.Remove(hero as NetObserverIA);
                        break;
                    case TypeIA.Structure:
                        instance.crepIA_grup.Remove(hero as NetObserverIA);
                        break;
                }
            }

            instance.all_observer.Remove(hero);

            // Notified after the observer has left every list.
            if (instance.onRemoveObserver != null)
            {
                instance.onRemoveObserver(hero);
            }
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // metodos guias

    public static IEnumerator LocalObserverPlayer(Action<NetObserverPlayer> onAction)
    {
        // Waits for the registry to exist, then checks the player list once per frame until a
        // player with isLocalPlayer appears; the action runs once and the coroutine ends.
        yield return new WaitUntil(() => instance != null);

        while (true)
        {
            foreach (var item in instance.player_grup)
            {
                if (item.isLocalPlayer)
                {
                    onAction(item);
                    yield break;
                }
            }
            yield return null;
        }
    }

    public static IEnumerator LocalObserverPlayerActive(Action<NetObserverPlayer> onAction)
    {
        NetObserverPlayer hero = null;

        // Runs the search above as a nested coroutine, so the loop below starts only after the
        // local player is found.
        yield return LocalObserverPlayer((NetObserverPlayer hero_local) =>
        {
            hero = hero_local;
        });

        while (true)
        {
            // Stops without calling onAction if the hero has been destroyed.
            if (hero == null)
            {
                yield break;
            }

            if (hero.IsHeroActive())
            {
                onAction(hero);
                yield break;
            }

            yield return null;
        }
    }
}
