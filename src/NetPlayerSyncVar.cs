/*
 * Network-synchronized state of a player's hero: alive, running, action, stun and death flags, hit
 * and energy points, speed, three cooldown slots, experience and a DataStatus record. Each
 * Network-prefixed property writes its field through SetSyncVar with its own bit, so only changed
 * fields are marked for sending. Changes to ds go through DataStatusUpdate, which re-equips the
 * hero's weapon when it changed and then raises eventDataStatusUpdated. Run speed is kept as a
 * short scaled by ten.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Match;

using Type = System.Type;
using Moba;

public class NetPlayerSyncVar: UnityEngine.Networking.NetworkBehaviour
{

    #region Syncronize Variable

    // VARIABLES SINCRONIZABLES
    [SyncVar, Header("Variables (Sync)")]
    public bool heroActive; // sincroniza el estado del heroe estas activo

    [SyncVar]
    public bool isRunning; // sincroniza el estado del heroe estas corriendo

    [SyncVar]
    public bool inAction; // sincroniza el estado del heroe esta en accion (ToThrow, Jump, Turn, Spell)  Atacando o lanzando habilidad

    [SyncVar]
    public bool isStunned; // sincroniza el estado del heroe esta Aturdido

    [SyncVar]
    public bool triggerAutoRevive;

    /// <summary>
    /// Kept private; read and written through IsDead and setDead.
    /// </summary>
    [SyncVar, SerializeField]
    private bool isDead; // sincroniza el estado del heroe  si esta Muerto / para respawn sin eliminarlo

    [SyncVar, SerializeField]
    private bool isEliminated; // sincroniza el estado del heroe esto es dependiendo del 'Game Mode' si fue eliminado / sin poder respawn

    /// <summary>
    /// Raised by DataStatusUpdate after the new DataStatus has been stored.
    /// </summary>
    public System.Action<DataStatus> eventDataStatusUpdated;

    [SyncVar]
    public short net_maxHitPoint = 100;

    [SyncVar]
    public short net_hitPoint = 100;

    [SyncVar]
    public short net_maxEnergyPoint = 50;

    [SyncVar]
    public short net_energyPoint = 50;

    /// <summary>
    /// Run speed times ten: SetRunSpeed(3.57f) stores 35 because the cast truncates, and
    /// GetRunSpeed then returns 3.5. Speeds above about 3276.7 do not fit in a short.
    /// </summary>
    [SyncVar]
    public short net_runSpeed_Pow10 = 100;
    float POW_RUN_SPEED = 10f;

    [SyncVar]
    public short coldownSlots_0;

    [SyncVar]
    public short coldownSlots_1;

    [SyncVar]
    public short coldownSlots_2;

    [SyncVar]
    public uint experience;

    [SyncVar]
    public uint baseExperience;

    [SyncVar]
    public uint targetExperience;

    /// <summary>
    /// The hook is named by string and must match the DataStatusUpdate method.
    /// </summary>
    [SyncVar(hook = "DataStatusUpdate")]
    public DataStatus ds = new DataStatus();
    #endregion

    #region Get Data Syncronized
    public bool IsDead()
    {
        return isDead;
    }

    public void setDead(bool isDead)
    {
        this.isDead = isDead;
    }

    public bool IsEliminated()
    {
        return isEliminated;
    }

    public void setEliminated(bool isEliminated)
    {
        this.isEliminated = isEliminated;
    }

    public void SetRunSpeed( float runSpeed ) {
        short net_speed = (short)( runSpeed * POW_RUN_SPEED );
        // Writes only when the scaled value differs, so repeated calls with the same speed change
        // nothing.
        if( net_runSpeed_Pow10 != net_speed)
            this.net_runSpeed_Pow10 = net_speed;
    }

    public float GetRunSpeed() {
        return net_runSpeed_Pow10 / POW_RUN_SPEED;
    }
    #endregion

    /// <summary>
    /// Requires the component to be a NetPlayerGame. The new value arrives before this.ds is
    /// replaced, so this.ds still holds the old weaponEquip for the comparison.
    /// </summary>
    private void DataStatusUpdate(DataStatus ds) {
        NetPlayerGame net_player = (this as NetPlayerGame);
        // Re-equipping is skipped while the player has no hero; the stored ds still updates below.
        if( this.ds.weaponEquip != ds.weaponEquip && net_player.player.Hero() ) {
            net_player.player.Hero()._inventory.ReEquipWeapon(ds.weaponEquip , ds.index_hero);
        }
        // Stored only after the comparison; swapping these steps would hide every weapon change.
        this.ds = ds;
        this.eventDataStatusUpdated?.Invoke(ds);
    }

    public bool NetworkheroActive
    {
        get
        {
            return heroActive;
        }
        set
        {
            // Every setter passes a different power-of-two bit (heroActive 1, isRunning 2,
            // inAction 4, and so on) that marks this field dirty; two fields sharing a bit would
            // be sent together.
            base.SetSyncVar<bool>(value, ref heroActive, 1u);
        }
    }

    public bool NetworkisRunning
    {
        get
        {
            return isRunning;
        }
        set
        {
            base.SetSyncVar<bool>(value, ref isRunning, 2u);
        }
    }

    public bool NetworkinAction
    {
        get
        {
            return inAction;
        }
        set
        {
            base.SetSyncVar<bool>(value, ref inAction, 4u);
        }
    }

    public bool NetworkisStunned
    {
        get
        {
            return isStunned;
        }
        set
        {
            base.SetSyncVar<bool>(value, ref isStunned, 8u);
        }
    }

    public short Networknet_maxHitPoint
    {
        get
        {
            return net_maxHitPoint;
        }
        set
        {
            base.SetSyncVar<short>(value, ref net_maxHitPoint, 128u);
        }
    }

    public short Networknet_hitPoint
    {
        get
        {
            return net_hitPoint;
        }
        set
        {
            base.SetSyncVar<short>(value, ref net_hitPoint, 256u);
        }
    }

    public short Networknet_maxEnergyPoint
    {
        get
        {
            return net_maxEnergyPoint;
        }
        set
        {
            base.SetSyncVar<short>(value, ref net_maxEnergyPoint, 512u);
        }
    }

    public short Networknet_energyPoint
    {
        get
        {
            return net_energyPoint;
        }
        set
        {
            base.SetSyncVar<short>(value, ref net_energyPoint, 1024u);
        }
    }

    public short NetworkcoldownSlots_0
    {
        get
        {
            return coldownSlots_0;
        }
        set
        {
            base.SetSyncVar<short>(value, ref coldownSlots_0, 4096u);
        }
    }

    public short NetworkcoldownSlots_1
    {
        get
        {
            return coldownSlots_1;
        }
        set
        {
            base.SetSyncVar<short>(value, ref coldownSlots_1, 8192u);
        }
    }

    public short NetworkcoldownSlots_2
    {
        get
        {
            return coldownSlots_2;
        }
        set
        {
            base.SetSyncVar<short>(value, ref coldownSlots_2, 16384u);
        }
    }

    public uint Networkexperience
    {
        get
        {
            return experience;
        }
        set
        {
            base.SetSyncVar<uint>(value, ref experience, 32768u);
        }
    }

    public uint NetworkbaseExperience
    {
        get
        {
            return baseExperience;
        }
        set
        {
            base.SetSyncVar<uint>(value, ref baseExperience, 65536u);
        }
    }

    public uint NetworktargetExperience
    {
        get
        {
            return targetExperience;
        }
        set
        {
            base.SetSyncVar<uint>(value, ref targetExperience, 131072u);
        }
    }

    public DataStatus Networkds
    {
        get
        {
            return ds;
        }
        set
        {
            // On a host the local client gets no network message for this change, so the hook runs
            // here directly. The guard stops a hook that sets Networkds again from recursing.
            if (NetworkServer.localClientActive && !base.syncVarHookGuard)
            {
                base.syncVarHookGuard = true;
                DataStatusUpdate(value);
                base.syncVarHookGuard = false;
            }
            base.SetSyncVar<DataStatus>(value, ref ds, 262144u);
        }
    }
}
