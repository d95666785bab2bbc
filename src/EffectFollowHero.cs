/*
 * Networked effect that stays above a hero. net_id_hero is a synchronized net id. Start searches
 * HeroContend's observers once for the matching id and stores that observer's hero transform.
 * LateUpdate then places the effect at the hero's position plus offset. If nothing matches at
 * Start, target stays null and the effect never moves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class EffectFollowHero : NetworkBehaviour
{
    public Transform target;

    [SyncVar]
    public uint net_id_hero;

    public EffectFollowHero() { offset = new Vector3(0, 7.5f, 0); }

    void Start()
    {
        List<NetObserver> all_observers = HeroContend.instance.AllObservers();
        foreach (NetObserver observe in all_observers)
        {
            if(observe.netId.Value == net_id_hero)
            {
                if (observe.Hero())
                {
                    target = observe.Hero().transform;
                }

                break;
            }
        }

    }

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.position + offset;
        }
    }

    public uint Networknet_id_hero
    {
        get
        {
            return net_id_hero;
        }
        set
        {
            // Writes go through SetSyncVar with dirty bit 1, so the change is marked for sync.
            base.SetSyncVar<uint>(value, ref net_id_hero, 1u);
        }
    }
}
