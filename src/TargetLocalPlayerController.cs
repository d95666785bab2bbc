/*
 * Holds the local player's observer and its single current selection. Awake waits for the local
 * hero to become active, then clears the selection whenever that hero dies. Select toggles the
 * selection, marks the chosen observer and tells the hero about the target, through a command on
 * clients and directly on the server, then raises onSelect or onUnselect.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class TargetLocalPlayerController : MonoBehaviour
{
    public static TargetLocalPlayerController instance;
    public NetObserver localObserver;
    public NetObserver observerSelect;

    public Action<NetObserver> onSelect;
    public Action<NetObserver> onUnselect;

    private void Awake()
    {
        instance = this;

        StartCoroutine(HeroContend.LocalObserverPlayerActive(LocalObserverPlayerActive));
    }

    public static void Select(NetObserver observer)
    {
        if (instance == null)
            return;

        if (observer == null)
            return;

        if (instance.localObserver == null)
            return;

        if (instance.localObserver.IsDead())
            return;

        // Selecting the same observer again clears the selection; selecting another one replaces
        // it.
        if (instance.observerSelect != null)
        {
            if (instance.observerSelect != observer)
            {
                instance.UnselectObserver();
                instance.SelectObserver(observer);
            }
            else
                instance.UnselectObserver();
        }
        else
            instance.SelectObserver(observer);
    }

    void SelectObserver(NetObserver observer)
    {
        observerSelect = observer;
        observerSelect.target_observer.Select(TargetIsAlly());

        // A dead selected target clears the selection. The local observer is skipped because
        // LocalObserverPlayerActive already subscribed it, which keeps the handler from being
        // added twice.
        if (observerSelect != localObserver)
        {
            observerSelect.eventHeroDead += UnselectObserver;
        }

        if (!NetworkServer.active)
        {
            // Clients pass the target's network id to the server instead of the object.
            localObserver.CallCmd_SetTarget(observerSelect.netId.Value);
        }
        else
        {
            localObserver.Hero().SetTarget(observerSelect.gameObject);
        }

        if (onSelect != null)
            onSelect.Invoke(observerSelect);
    }

    public bool TargetIsAlly()
    {
        if (!observerSelect)
            return false;

        if (!localObserver)
            return false;

        return observerSelect.characterTeam == localObserver.characterTeam;
    }

    void UnselectObserver(DataHeroDead dataherodead)
    {
        UnselectObserver();
    }

    void UnselectObserver()
    {
        if (observerSelect == null)
            return;

        observerSelect.target_observer.Unselect();

        if (observerSelect != localObserver)
        {
            if (observerSelect.eventHeroDead != null)
                observerSelect.eventHeroDead -= UnselectObserver;
        }

        // The hero's target is only cleared while the game is running, so nothing is sent while
        // loading or closing.
        if (!NetworkServer.active)
        {
            if (GameController.state == GameState.InGame)
                localObserver.CallCmd_QuitTarget();
        }
        else
        {
            if (GameController.state == GameState.InGame)
                localObserver.Hero().QuitTarget();
        }

        // Handlers get the observer before the field is cleared.
        if (onUnselect != null)
            onUnselect.Invoke(observerSelect);

        observerSelect = null;
    }

    void LocalObserverPlayerActive(NetObserverPlayer obj)
    {
        localObserver = obj;
        localObserver.eventHeroDead += UnselectObserver;
    }
}
