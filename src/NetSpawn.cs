/*
 * Base class for networked spawned objects such as projectiles. It replicates a target observer
 * netId (dirty bit 1) and a guided flag (dirty bit 2). On start it routes to NetStartOnServer on
 * the host or server and to NetStartOnClient elsewhere, for subclasses to override. Impacto
 * forwards its magnitude only to the owning client of a player observer.
 */
using UnityEngine;
using UnityEngine.Networking;

public abstract class NetSpawn : NetworkBehaviour
{
    public MagnitudeType effectMagnitude;
    [SyncVar] public uint netIdObserverTarget;
    [Tooltip("Si el proyectil es Teledirigido"), SyncVar] public bool guided;

    /// <summary>
    /// OnStartClient also runs on a host, so the server branch is taken there and NetStartOnClient
    /// is skipped.
    /// </summary>
    public override void OnStartClient ()
    {
        if (isServer)
        {
            NetStartOnServer ();
        } else 
        {
            NetStartOnClient ();
        }
    }

    public virtual void NetStartOnServer ()
    {

    }

    public virtual void NetStartOnClient ()
    {

    }

    /// <summary>
    /// AI observers have no owning client, so only NetObserverPlayer gets the targeted impact call.
    /// </summary>
    public void Impacto (NetObserver observer)
    {
        if (observer is NetObserverPlayer)
        {
            observer.CallTarget_Impacto (observer.connectionToClient, effectMagnitude);
        }
    }







    private void UNetVersion()
    {
    }

    public uint NetworknetIdObserverTarget
    {
        get
        {
            return netIdObserverTarget;
        }
        set
        {
            base.SetSyncVar<uint>(value, ref netIdObserverTarget, 1u);
        }
    }

    public bool Networkguided
    {
        get
        {
            return guided;
        }
        set
        {
            base.SetSyncVar<bool>(value, ref guided, 2u);
        }
    }

    /// <summary>
    /// With forceAll, both fields are written, mask-free. Otherwise the mask is written once,
    /// before the first dirty field. Example: with mask 3, the output is the mask, then the packed
    /// netId, then the bool. With nothing dirty, only the mask is written and the result is false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.WritePackedUInt32(this.netIdObserverTarget);
            writer.Write(this.guided);
            return true;
        }
        bool result = false;
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.WritePackedUInt32(this.netIdObserverTarget);
        }
        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.Write(this.guided);
        }
        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return result;
    }

    /// <summary>
    /// Reads in the order OnSerialize writes. Each field is read only when its bit is set in the
    /// packed mask.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            this.netIdObserverTarget = reader.ReadPackedUInt32();
            this.guided = reader.ReadBoolean();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0)
        {
            this.netIdObserverTarget = reader.ReadPackedUInt32();
        }
        if ((num & 2) != 0)
        {
            this.guided = reader.ReadBoolean();
        }
    }
}
