/*
 * Networked record of a dead hero: the server syncs time_dead and the dead hero's netId, and
 * subclasses react to time_dead changes through OnTimeDeadChange and UpdateManual. Revive brings
 * the hero back and destroys this record.
 */
using UnityEngine;
using UnityEngine.Networking;


public abstract class NetDataKiller : NetworkBehaviour
{
    public NetObserver hero;

    public PanelGame_KillerController killerController;

    // muertos
    [SyncVar(hook = "ChangeTimeDead")]
    public short time_dead;
    /// <summary>
    /// A SyncVar hook is called with the new value in place of the field assignment, so it stores
    /// the value itself before notifying the subclass.
    /// </summary>
    public void ChangeTimeDead(short time_dead)
    {
        this.time_dead = time_dead;
        OnTimeDeadChange();
    }
    public abstract void OnTimeDeadChange();
    [SyncVar]
    public uint netId_hero_dead;

    public abstract void UpdateManual();

    public void Revive()
    {
        hero.ReviveHero();
        Destroy(gameObject);
    }

    public short Networktime_dead
    {
        get
        {
            return time_dead;
        }
        // On a host, the hook runs locally once, with syncVarHookGuard preventing re-entry, before
        // the value is stored and marked dirty with bit 1.
        set
        {
            if (NetworkServer.localClientActive && !base.syncVarHookGuard)
            {
                base.syncVarHookGuard = true;
                ChangeTimeDead(value);
                base.syncVarHookGuard = false;
            }
            base.SetSyncVar<short>(value, ref time_dead, 1u);
        }
    }

    public uint NetworknetId_hero_dead
    {
        get
        {
            return netId_hero_dead;
        }
        set
        {
            base.SetSyncVar<uint>(value, ref netId_hero_dead, 2u);
        }
    }
}
