/*
 * Runs an AI character as a networked observer whose lifecycle is driven from the server. IA_Init
 * stores team and symbol, then starts ServerStartPlayers: one second later the current transform
 * is broadcast through CallRpc_SetStartStatus, and one second after that the collider and hero are
 * switched on. Each peer then places itself and instantiates the hero through SetStartStatus and
 * SetStatus. On death the server stops the NavMeshAgent and collider and may destroy the object.
 * Movement is only a NavMeshAgent destination, and typeIA is replicated under dirty bit 1.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class NetObserverIA : NetObserver
{
    public Collider coll;
    public NavMeshAgent agent;
    [SyncVar]
    public TypeIA typeIA;
    /// <summary>
    /// Seconds between death and destruction. A negative value keeps the dead AI in the scene; 3
    /// means it is destroyed three seconds after OnDead.
    /// </summary>
    public float delayDestroy = 3f;

    /// <summary>
    /// The collider stays disabled until the second wait in ServerStartPlayers. The OnDead handler
    /// is added on every call, so calling this twice would run OnDead twice per death.
    /// </summary>
    public void IA_Init (short characterTeam, short characterSimbol)
    {
        coll.enabled = false;
        this.characterSimbol = characterSimbol;
        this.characterTeam = characterTeam;
        StartCoroutine( ServerStartPlayers() );
        eventHeroDead += OnDead;
    }

    public override bool IsHeroLocalServer ()
    {
        return isServer;
    }

    /// <summary>
    /// True on a peer that neither owns this object nor is the server.
    /// </summary>
    public override bool IsHeroNoLocalClientExterno ()
    {
        return !isLocalPlayer && !isServer;
    }

    public override void Impacto (MagnitudeType effectMagnitude)
    {
        
    }

    public override void OnHeroDead ()
    {
        target_observer.gameObject.SetActive (false);
    }

    public override void InstanceHero (short index_hero)
    {
        player.IntantiateHero (this, index_hero, transform.position, transform.rotation);
        target_observer.gameObject.SetActive (true);
    }

    /// <summary>
    /// Cleanup happens only on the server; clients only get the hero's death through the base
    /// class.
    /// </summary>
    void OnDead(DataHeroDead dataHeroDead)
    {
        if (isServer)
        {
            agent.enabled = false;
            GetComponent<Collider> ().enabled = false;
            if (delayDestroy >= 0)
            {
                Invoke("EliminateObserver", delayDestroy);
            }
        }
    }

    public void EliminateObserver ()
    {
        Destroy (gameObject);
    }

    /// <summary>
    /// The two one-second waits split placement from activation, so the hero is positioned on every
    /// peer before it can be hit or become active.
    /// </summary>
    public override IEnumerator ServerStartPlayers ()
    {
        yield return new WaitForSeconds (1);
        SetStartTransform (transform.position, transform.eulerAngles);
        yield return new WaitForSeconds (1);
        coll.enabled = true;
        NetworkheroActive = true;
    }

    public override void SetStartTransform (Vector3 startPos, Vector3 startRotate)
    {
        CallRpc_SetStartStatus (startPos, startRotate, characterTeam, level, nickName, ds.index_hero, characterSimbol);
    }

    public override IEnumerator ReviveHero (Vector3 start_pos, Vector3 start_rotation)
    {
        CallRpc_Revive (start_pos, start_rotation, characterTeam, level, nickName, ds.index_hero, characterSimbol);
        yield return new WaitForSeconds (1);
        NetworkheroActive = true;
    }

    public override void Revive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        StartCoroutine (CorrutineRevive (startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura));
    }

    /// <summary>
    /// The old hero is destroyed before SetStatus builds a new one. Two frames pass before
    /// eventHeroRevive is raised, so listeners see the new hero.
    /// </summary>
    IEnumerator CorrutineRevive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        player.Hero ().DestroyHero ();
        SetUbication (startPos, startRotate);
        SetStatus (startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura);
        yield return null;
        yield return null;
        if (eventHeroRevive != null)
        {
            eventHeroRevive ();
        }
    }

    /// <summary>
    /// Stores the start transform, places the object, builds the hero and registers it with
    /// HeroContend.
    /// </summary>
    public override void SetStartStatus (Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        this.start_pos = startPos;
        this.start_rotation = startRotate;
        SetUbication(startPos, startRotate);
        SetStatus(startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura);
        HeroContend.AddObserver (this);
    }

    public void SetUbication(Vector3 startPos, Vector3 startRotate)
    {
        transform.position = startPos;
        transform.eulerAngles = startRotate;
    }

    /// <summary>
    /// InstanceHero runs before any player.Hero() call here, so the hero read in the renaming and
    /// placement steps is the newly created one. Fields set after it are not yet updated while it
    /// runs.
    /// </summary>
    public void SetStatus (Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        this.index_hero = index_hero;
        InstanceHero (index_hero);
        this.characterTeam = characterTeam;
        this.level = level;
        this.nickName = nickName;
        this.characterSimbol = index_ranura;
        player.Hero ().name = "HERO[" + nickName + "](" + (isLocalPlayer ? "local" : "cliente") + ")";
        this.player.Hero ().setStartTransform (startPos, startRotate);
        load_all = true;
    }

    public override void Mover (Vector3 destination)
    {
        agent.destination = destination;
    }




    private void UNetVersion()
    {
    }

    public TypeIA NetworktypeIA
    {
        get
        {
            return typeIA;
        }
        set
        {
            base.SetSyncVar<TypeIA>(value, ref typeIA, 1u);
        }
    }

    /// <summary>
    /// The base class writes first, and OnDeserialize reads in the same order. With forceAll,
    /// typeIA is written as an int and the result is true. Otherwise the dirty mask is written
    /// once, before the first dirty field, or on its own if nothing is dirty (then the result is
    /// false). Example: with mask 1, the output is the packed 1 followed by the typeIA int.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result;
        bool flag = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            writer.Write((int)this.typeIA);
            result = true;
        }
        else
        {
            result = false;
            if ((base.syncVarDirtyBits & 1u) != 0u)
            {
                if (!result)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
                writer.Write((int)this.typeIA);
            }
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
            }
        }
        return result || flag;
    }

    /// <summary>
    /// This mirrors OnSerialize. The initial state always carries typeIA. A delta reads the packed
    /// mask and then typeIA only when bit 1 is set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            this.typeIA = (TypeIA)reader.ReadInt32();
        }
        else
        {
            int num = (int)reader.ReadPackedUInt32();
            if ((num & 1) != 0)
            {
                this.typeIA = (TypeIA)reader.ReadInt32();
            }
        }
    }
}
