/*
 * Runs a player's hero over the network. The server keeps the hero's DataStatus and the hit,
 * energy and action state derived from it. Clients send their input as Cmd_ requests, and the
 * server answers with Rpc_ and Target_ calls that drive animations, popups and events on the
 * clients. Stats enter through Cmd_SetDataStats or EquipItems, pass through UpdateDataStats and
 * reach ResetStats, which turns percentages into maximum hit and energy points. Each remote call
 * has a CallX method that writes a header, a static id and the arguments into a NetworkWriter, and
 * a static InvokeX method that reads them back in the same order; the static constructor pairs
 * each id with its invoker.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

/// <summary>
/// Abstract player layer on top of NetPlayerSyncVar, whose Network-prefixed properties (Networkds,
/// Networknet_hitPoint and the others) it writes. Concrete subclasses must supply the abstract
/// hero, death, revive, impact and movement members declared near the end, because the remote calls
/// here hand their work to them.
/// </summary>
public abstract class NetPlayerGame : NetPlayerSyncVar
{
    // Misc variables
    public System.Action<bool> eventHeroActive;
    /// <summary>
    /// Raised by Rpc_Dead on each client that runs it, before OnHeroDead, carrying the killer's and
    /// the victim's netId.
    /// </summary>
    public System.Action<DataHeroDead> eventHeroDead;
    public System.Action eventHeroRevive;
    /// <summary>
    /// Raised by Rpc_LevelUp with the new level widened to int, after the level field has already
    /// been updated.
    /// </summary>
    public System.Action<int> eventLevelUp;

    [Header("Variables (No Sync)")]
    [Space(20)]
    public short index_hero = -1;
    public short characterTeam = -1;
    public string nickName = string.Empty;
    public short characterSimbol = -1;
    public short level = -1;
    public short timeDead = 6;
    public short timeDeadAutoRevive = 4;
    public InstantiateHero player;
    public Vector3 start_pos, start_rotation;

    [Header("Set Skill slot")]
    public int[] idSkillButton = new int[3];

    /// <summary>
    /// Loads a full new DataStatus and restarts the hero: current hit and energy points are
    /// refilled to their new maximums (init is true), then every action flag is cleared and the
    /// hero is marked alive. Cmd_SetDataStats calls this before it starts ServerStartPlayers.
    /// </summary>
    public void LoadDataState(DataStatus ds)
    {
        this.UpdateDataStats(ds, true);        
        ResetActions();
    }
    /// <summary>
    /// Central path for any stat change. It stores ds, notifies server-side listeners and
    /// recomputes the derived maximums. With init false only the maximums change and the current
    /// hit and energy values stay as they are, which is how an equipment change avoids refilling
    /// the bars.
    /// </summary>
    public void UpdateDataStats(DataStatus ds, bool init)
    {
        // The assignment must come before ResetStats, because ResetStats reads the ds field rather
        // than its parameter.
        Networkds = ds;

        // eventDataStatusUpdated fires only on the server instance. It fires before ResetStats, so
        // a listener sees the new ds while the max hit and energy values still hold their previous
        // numbers.
        if (isServer)
        {
            if (eventDataStatusUpdated != null)
                eventDataStatusUpdated(ds);
        }
        ResetStats(init);
    }
    /// <summary>
    /// Refills hit and energy to the maximums of the DataStatus already stored and clears the
    /// action flags, without replacing ds. Use LoadDataState instead when the stats themselves
    /// change.
    /// </summary>
    public void ResetDataState()
    {
        ResetStats(true);
        ResetActions();
    }
    /// <summary>
    /// Derives maximum hit and energy points as a percentage of the base values in ds, then applies
    /// the run speed. When init is true the current values are set to the new maximum as well.
    /// </summary>
    void ResetStats(bool init)
    {
        // HitPoints
        short maxHitPoint = (short)(ds.maxHitPoint * (ds.hitPoint / 100f));
        if (init)
            Networknet_hitPoint = maxHitPoint;
        Networknet_maxHitPoint = maxHitPoint;

        // EnergyPoints
        var maxEnergyPoint = (short)(ds.maxEnergyPoint * (ds.energyPoint / 100f));
        if (init)
            Networknet_energyPoint = maxEnergyPoint;
        Networknet_maxEnergyPoint = maxEnergyPoint;

        // Run speed
        SetRunSpeed(ds.runSpeed);
    }
    /// <summary>
    /// Returns the hero to an idle, living state: inactive, not running, not in an action, not
    /// stunned, not dead. Both LoadDataState and ResetDataState end with this, so a reload also
    /// revives the hero.
    /// </summary>
    void ResetActions()
    {
        NetworkheroActive = false;
        NetworkisRunning = false;
        NetworkinAction = false;
        NetworkisStunned = false;
        this.setDead(false);
    }

    //Method that sets the player's items at start or if it has changed
    public void EquipItems(int indexWeapon = -1, int indexNeck = -1, int indexRing1 = -1, int indexRing2 = -1)
    {
        if (isServer)
            _equipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
        else
            Cmd_EquipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
    }
    /// <summary>
    /// Copies ds, overwrites only the slots with a non-negative index, then pushes the result
    /// through UpdateDataStats with init false so current hit and energy points are kept. The
    /// inventory's Equip runs only after the new stats are stored.
    /// </summary>
    private void _equipItems(int indexWeapon, int indexNeck, int indexRing1, int indexRing2)
    {
        var dsNew = ds;
        if (indexWeapon >= 0)
            dsNew.weaponEquip = (uint)indexWeapon;
        if (indexNeck >= 0)
            dsNew.neckEquip = indexNeck;
        if (indexRing1 >= 0)
            dsNew.ring1Equip = indexRing1;
        if (indexRing2 >= 0)
            dsNew.ring2Equip = indexRing2;
        UpdateDataStats(dsNew, false);
        player.Hero()._inventory.Equip();
    }

    // Level
    [ClientRpc(channel = 2)]
    public void Rpc_LevelUp(short level)
    {
        this.level = level;
        // Send Event level Up
        if (eventLevelUp != null)
            eventLevelUp((int)level);
    }

    // Revive
    [ClientRpc(channel = 2)]
    public void Rpc_Revive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        Revive(startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura);
    }

    // Set Start Status
    [ClientRpc(channel = 2)]
    public void Rpc_SetStartStatus(Vector3 startPos, Vector3 rotate, short characterTeam, short level, string characterName, short index_hero, short index_ranura)
    {
        SetStartStatus(startPos, rotate, characterTeam, level, characterName, index_hero, index_ranura);
    }

    // Attack to client
    [ClientRpc]
    public void Rpc_AnimationHeroAttack(short attackId)
    {
        player.Hero()._inventory.ActivateWeaponTrail(true);
        player.Hero()._animator.ApplyAnimationAttack(attackId);
    }

    // Spell to client
    [ClientRpc]
    public void Rpc_AnimationHeroSpell(short id_spell)
    {
        player.Hero()._inventory.ActivateWeaponTrail(true);
        player.Hero()._animator.ApplyAnimationSpell(id_spell);
    }

    // Animation stunned to client
    [ClientRpc]
    public void Rpc_AnimationHeroStunned()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
        player.Hero()._animator.ApplyAnimationStunned();
        player.Hero()._statusEffect.StunnedState(true);
    }

    // Animation quit stunned to client
    [ClientRpc]
    public void Rpc_QuitAnimationHeroStunned()
    {
        player.Hero()._animator.QuitAnimationStunned();
        player.Hero()._statusEffect.StunnedState(false);
    }

    // Animation dead to client
    [ClientRpc]
    public void Rpc_AnimationHeroDead()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
        player.Hero()._animator.ApplyAnimationDead();
    }

    // PopUp to Client
    [ClientRpc]
    public void Rpc_PopUp(short amount, int type)
    {
        player.Hero()._pop_up.InstancePopUp(amount, type);
    }

    // Dead to client
    [ClientRpc]
    public void Rpc_Dead(uint netId_killer, uint netId_dead)
    {
        if (eventHeroDead != null)
        {
            eventHeroDead(new DataHeroDead()
            {
                netId_killer = netId_killer,
                netId_dead = netId_dead
            });
        }

        OnHeroDead();
    }

    // Desactivate Trails client
    [ClientRpc]
    public void Rpc_DesActivateTrails()
    {
        player.Hero()._inventory.ActivateWeaponTrail(false);
    }

    // Enrage animation to client
    [ClientRpc]
    public void Rpc_EnRageAnimation()
    {
        player.Hero()._animator.ApplyEnrageStateAnimation();
    }

    // Displace to client
    [TargetRpc(channel = 0)]
    public void Target_SendToClientDisplace(NetworkConnection target, float startTime, float time, bool forward)
    {
        StartCoroutine(player.Hero().Controller().Displace(startTime, time, forward));
    }

    // Impact to client
    [TargetRpc(channel = 1)]
    public void Target_Impacto(NetworkConnection target, MagnitudeType effectMagnitude)
    {
        Impacto(effectMagnitude);
    }

    #region Commands
    //
    //  Sending EquipItems to Server
    //
    [Command(channel = 2)]
    void Cmd_EquipItems(int indexWeapon, int indexNeck, int indexRing1, int indexRing2)
    {
        EquipItems(indexWeapon, indexNeck, indexRing1, indexRing2);
    }

    //
    //  Sending DataStructure from the Client to the Server
    //
    [Command(channel = 2)]
    public void Cmd_SetDataStats(DataStatus ds)
    {
        this.LoadDataState(ds);
        StartCoroutine(ServerStartPlayers());
    }

    //
    //  Sending Angle from client to Server
    //
    [Command]
    public void Cmd_SendToServerAngle(short angle)
    {
        // Only the yaw is applied; pitch and roll are forced to zero. The short angle means
        // fractional degrees cannot be sent.
        if (isServer)
            transform.eulerAngles = new Vector3(0, angle, 0);
    }

    //
    //  Sending runing animation from client to Server
    //
    [Command]
    public void Cmd_AnimationRunning(bool isRunning)
    {
        NetworkisRunning = isRunning;
    }

    // Sending inAction from Client to Server
    [Command]
    public void Cmd_SetInAction(bool inAction)
    {
        // When an action ends, every client is told to hide the weapon trails before the inAction
        // flag is cleared.
        if (inAction == false)
            Rpc_DesActivateTrails();

        NetworkinAction = inAction;
    }

    // Sending Attack from Client to Server
    [Command]
    public void Cmd_HeroAttack(short attackId)
    {
        // If CanMakeAction refuses, the request is dropped and nothing is sent back to the client.
        // Otherwise StopAll runs before StartAttack.
        if (player.Hero().Controller().CanMakeAction())
        {
            player.Hero().Controller().StopAll();
            player.Hero()._skill.StartAttack(attackId);
        }
    }

    // Sending Target from client to server
    [Command]
    public void Cmd_SetTarget(uint id_netId)
    {
        player.Hero().SetTarget(id_netId);
    }

    // Sending Quit Target from client to server
    [Command]
    public void Cmd_QuitTarget()
    {
        player.Hero().QuitTarget();
    }

    // Sending Skill from Client to Server
    [Command]
    public void Cmd_HeroSkill(short id_skill, short id_button)
    {
        // Same gate and StopAll ordering as Cmd_HeroAttack. The cooldown is written after
        // StartSkill, so the slot receives whatever skillColdown holds once StartSkill has
        // returned.
        if (player.Hero().Controller().CanMakeAction())
        {
            player.Hero().Controller().StopAll();

            player.Hero()._skill.StartSkill(id_skill, id_button);
            // id_button is used directly as an index into coldownSlots, so it must lie within that
            // array. An out-of-range value throws after StartSkill has already run.
            player.Hero()._skill.coldownSlots[id_button] = player.Hero()._skill.skillColdown;           
        }
    }
    #endregion

    /// <summary>
    /// The remaining abstract members are the subclass's side of the remote calls. OnHeroDead is
    /// called by Rpc_Dead, ServerStartPlayers is started by Cmd_SetDataStats, Impacto is called by
    /// Target_Impacto, and Revive and SetStartStatus are called by their RPCs.
    /// </summary>
    public abstract void InstanceHero(short index_hero);
    public abstract void OnHeroDead();
    public abstract IEnumerator ServerStartPlayers();
    public abstract void Impacto(MagnitudeType effectMagnitude);
    public abstract void SetStartTransform(Vector3 startPos, Vector3 startRotate);
    public abstract IEnumerator ReviveHero(Vector3 start_pos, Vector3 start_rotation);
    public abstract void Revive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura);
    public abstract void SetStartStatus(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura);
    public abstract void Mover(Vector3 destination);

    /// <summary>
    /// Client-side entry point for Rpc_Revive, looked up by kRpcRpc_Revive. C# evaluates the
    /// arguments left to right, so the reads run in parameter order: two Vector3, two Int16, a
    /// string, two Int16. This must match the write order in CallRpc_Revive exactly, or every later
    /// field is misread.
    /// </summary>
    protected static void InvokeRpcRpc_Revive(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_Revive called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_Revive(reader.ReadVector3(), reader.ReadVector3(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadString(), reader.ReadInt16(), reader.ReadInt16());
        }
    }

    /// <summary>
    /// Server-side sender for Rpc_Revive: logs an error and sends nothing when no server is active.
    /// Otherwise it writes the header, the id, this object's netId and the seven arguments in
    /// order, then sends on channel 2, matching the attribute on Rpc_Revive.
    /// </summary>
    public void CallRpc_Revive(Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_Revive called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_Revive);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(startPos);
            networkWriter.Write(startRotate);
            networkWriter.Write(characterTeam);
            networkWriter.Write(level);
            networkWriter.Write(nickName);
            networkWriter.Write(index_hero);
            networkWriter.Write(index_ranura);
            SendRPCInternal(networkWriter, 2, "Rpc_Revive");
        }
    }

    /// <summary>
    /// Mirror of InvokeRpcRpc_Revive for Rpc_SetStartStatus, with the same field layout and order.
    /// </summary>
    protected static void InvokeRpcRpc_SetStartStatus(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_SetStartStatus called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_SetStartStatus(reader.ReadVector3(), reader.ReadVector3(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadString(), reader.ReadInt16(), reader.ReadInt16());
        }
    }

    /// <summary>
    /// Same layout as CallRpc_Revive, sent on channel 2. Its fields must stay in step with the
    /// reads in InvokeRpcRpc_SetStartStatus.
    /// </summary>
    public void CallRpc_SetStartStatus(Vector3 startPos, Vector3 rotate, short characterTeam, short level, string characterName, short index_hero, short index_ranura)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_SetStartStatus called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_SetStartStatus);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(startPos);
            networkWriter.Write(rotate);
            networkWriter.Write(characterTeam);
            networkWriter.Write(level);
            networkWriter.Write(characterName);
            networkWriter.Write(index_hero);
            networkWriter.Write(index_ranura);
            SendRPCInternal(networkWriter, 2, "Rpc_SetStartStatus");
        }
    }

    /// <summary>
    /// Reads a single Int16 attack id and plays the attack on the receiving client.
    /// </summary>
    protected static void InvokeRpcRpc_AnimationHeroAttack(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_AnimationHeroAttack called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_AnimationHeroAttack(reader.ReadInt16());
        }
    }

    /// <summary>
    /// Sends the attack id as an Int16 on channel 0, since Rpc_AnimationHeroAttack names no channel
    /// in its attribute.
    /// </summary>
    public void CallRpc_AnimationHeroAttack(short attackId)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_AnimationHeroAttack called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_AnimationHeroAttack);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(attackId);
            SendRPCInternal(networkWriter, 0, "Rpc_AnimationHeroAttack");
        }
    }

    /// <summary>
    /// Reads a single Int16 spell id; it must match the single write in CallRpc_AnimationHeroSpell.
    /// </summary>
    protected static void InvokeRpcRpc_AnimationHeroSpell(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_AnimationHeroSpell called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_AnimationHeroSpell(reader.ReadInt16());
        }
    }

    /// <summary>
    /// Writes the header, id, netId and spell id, then sends on channel 0.
    /// </summary>
    public void CallRpc_AnimationHeroSpell(short id_spell)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_AnimationHeroSpell called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_AnimationHeroSpell);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(id_spell);
            SendRPCInternal(networkWriter, 0, "Rpc_AnimationHeroSpell");
        }
    }

    /// <summary>
    /// Carries no arguments, so the message body after the netId is empty.
    /// </summary>
    protected static void InvokeRpcRpc_AnimationHeroStunned(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_AnimationHeroStunned called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_AnimationHeroStunned();
        }
    }

    /// <summary>
    /// Sends only the header, id and netId; every client runs Rpc_AnimationHeroStunned on receipt.
    /// </summary>
    public void CallRpc_AnimationHeroStunned()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_AnimationHeroStunned called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_AnimationHeroStunned);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendRPCInternal(networkWriter, 0, "Rpc_AnimationHeroStunned");
        }
    }

    /// <summary>
    /// No arguments to read; it only calls Rpc_QuitAnimationHeroStunned on the client.
    /// </summary>
    protected static void InvokeRpcRpc_QuitAnimationHeroStunned(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_QuitAnimationHeroStunned called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_QuitAnimationHeroStunned();
        }
    }

    /// <summary>
    /// Argument-free sender, channel 0. It logs instead of sending when no server is active.
    /// </summary>
    public void CallRpc_QuitAnimationHeroStunned()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_QuitAnimationHeroStunned called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_QuitAnimationHeroStunned);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendRPCInternal(networkWriter, 0, "Rpc_QuitAnimationHeroStunned");
        }
    }

    /// <summary>
    /// No arguments to read; it triggers the death animation on the receiving client.
    /// </summary>
    protected static void InvokeRpcRpc_AnimationHeroDead(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_AnimationHeroDead called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_AnimationHeroDead();
        }
    }

    /// <summary>
    /// Argument-free sender for the death animation, channel 0.
    /// </summary>
    public void CallRpc_AnimationHeroDead()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_AnimationHeroDead called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_AnimationHeroDead);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendRPCInternal(networkWriter, 0, "Rpc_AnimationHeroDead");
        }
    }

    /// <summary>
    /// Reads an Int16 amount followed by an Int32 type, the same order in which CallRpc_PopUp
    /// writes them.
    /// </summary>
    protected static void InvokeRpcRpc_PopUp(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_PopUp called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_PopUp(reader.ReadInt16(), reader.ReadInt32());
        }
    }

    /// <summary>
    /// The amount is limited to the short range, so larger values must be clamped by the caller
    /// before this call.
    /// </summary>
    public void CallRpc_PopUp(short amount, int type)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_PopUp called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_PopUp);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(amount);
            networkWriter.Write(type);
            SendRPCInternal(networkWriter, 0, "Rpc_PopUp");
        }
    }

    /// <summary>
    /// Both netIds are read in packed form, matching the packed writes in CallRpc_Dead. Reading
    /// them as plain integers would desynchronize the message.
    /// </summary>
    protected static void InvokeRpcRpc_Dead(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_Dead called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_Dead(reader.ReadPackedUInt32(), reader.ReadPackedUInt32());
        }
    }

    /// <summary>
    /// Writes killer then victim netId in packed form, so small ids take fewer bytes. The order
    /// must stay killer first.
    /// </summary>
    public void CallRpc_Dead(uint netId_killer, uint netId_dead)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_Dead called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_Dead);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32(netId_killer);
            networkWriter.WritePackedUInt32(netId_dead);
            SendRPCInternal(networkWriter, 0, "Rpc_Dead");
        }
    }

    /// <summary>
    /// No arguments; it plays the enrage animation on every receiving client.
    /// </summary>
    protected static void InvokeRpcRpc_EnRageAnimation(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_EnRageAnimation called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Rpc_EnRageAnimation();
        }
    }

    /// <summary>
    /// Argument-free sender for the enrage animation on channel 0.
    /// </summary>
    public void CallRpc_EnRageAnimation()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_EnRageAnimation called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kRpcRpc_EnRageAnimation);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendRPCInternal(networkWriter, 0, "Rpc_EnRageAnimation");
        }
    }

    /// <summary>
    /// The target connection is not in the message; the receiving client passes its own
    /// ClientScene.readyConnection instead. It then reads start time, duration and direction in
    /// that order.
    /// </summary>
    protected static void InvokeRpcTarget_SendToClientDisplace(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("TargetRPC Target_SendToClientDisplace called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Target_SendToClientDisplace(ClientScene.readyConnection, reader.ReadSingle(), reader.ReadSingle(), reader.ReadBoolean());
        }
    }

    /// <summary>
    /// Sends to a single connection rather than to all clients. It refuses, with a log entry, when
    /// no server is active or when the target is a ULocalConnectionToServer.
    /// </summary>
    public void CallTarget_SendToClientDisplace(NetworkConnection target, float startTime, float time, bool forward)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("TargetRPC Function Target_SendToClientDisplace called on client.");
        }
        else if (target is ULocalConnectionToServer)
        {
            Debug.LogError("TargetRPC Function Target_SendToClientDisplace called on connection to server");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kTargetRpcTarget_SendToClientDisplace);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(startTime);
            networkWriter.Write(time);
            networkWriter.Write(forward);
            SendTargetRPCInternal(target, networkWriter, 0, "Target_SendToClientDisplace");
        }
    }

    /// <summary>
    /// Reads the magnitude as an Int32 and casts it back to MagnitudeType before calling
    /// Target_Impacto.
    /// </summary>
    protected static void InvokeRpcTarget_Impacto(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("TargetRPC Target_Impacto called on server.");
        }
        else
        {
            ((NetPlayerGame)obj).Target_Impacto(ClientScene.readyConnection, (MagnitudeType)reader.ReadInt32());
        }
    }

    /// <summary>
    /// The enum travels as its int value. For example, a member whose underlying value is 2 is
    /// written as 2 and restored by the cast in InvokeRpcTarget_Impacto. Sent on channel 1.
    /// </summary>
    public void CallTarget_Impacto(NetworkConnection target, MagnitudeType effectMagnitude)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("TargetRPC Function Target_Impacto called on client.");
        }
        else if (target is ULocalConnectionToServer)
        {
            Debug.LogError("TargetRPC Function Target_Impacto called on connection to server");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kTargetRpcTarget_Impacto);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write((int)effectMagnitude);
            SendTargetRPCInternal(target, networkWriter, 1, "Target_Impacto");
        }
    }

    /// <summary>
    /// Server-side entry point for Cmd_SetDataStats; it logs and ignores the call when no server is
    /// active. The DataStatus is rebuilt by _ReadDataStatus_None, which must mirror
    /// _WriteDataStatus_None in CallCmd_SetDataStats.
    /// </summary>
    protected static void InvokeCmdCmd_SetDataStats(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SetDataStats called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_SetDataStats(Unity.GeneratedNetworkCode._ReadDataStatus_None(reader));
        }
    }

    /// <summary>
    /// Client-side sender with three outcomes: it logs when no client is active, runs the command
    /// in place when this instance is also the server (a host), and otherwise serializes ds and
    /// sends it on channel 2.
    /// </summary>
    public void CallCmd_SetDataStats(DataStatus ds)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SetDataStats called on server.");
        }
        else if (isServer)
        {
            Cmd_SetDataStats(ds);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_SetDataStats);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            Unity.GeneratedNetworkCode._WriteDataStatus_None(networkWriter, ds);
            SendCommandInternal(networkWriter, 2, "Cmd_SetDataStats");
        }
    }

    /// <summary>
    /// Reads the running flag as one boolean and applies it on the server.
    /// </summary>
    protected static void InvokeCmdCmd_AnimationRunning(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_AnimationRunning called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_AnimationRunning(reader.ReadBoolean());
        }
    }

    /// <summary>
    /// Same three-way choice as the other CallCmd methods; a host sets the flag directly without
    /// building a message.
    /// </summary>
    public void CallCmd_AnimationRunning(bool isRunning)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_AnimationRunning called on server.");
        }
        else if (isServer)
        {
            Cmd_AnimationRunning(isRunning);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_AnimationRunning);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(isRunning);
            SendCommandInternal(networkWriter, 0, "Cmd_AnimationRunning");
        }
    }

    /// <summary>
    /// Reads the inAction flag; false also triggers the trail-hiding RPC inside Cmd_SetInAction.
    /// </summary>
    protected static void InvokeCmdCmd_SetInAction(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SetInAction called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_SetInAction(reader.ReadBoolean());
        }
    }

    /// <summary>
    /// Sends the inAction flag on channel 0, or applies it directly on a host.
    /// </summary>
    public void CallCmd_SetInAction(bool inAction)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SetInAction called on server.");
        }
        else if (isServer)
        {
            Cmd_SetInAction(inAction);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_SetInAction);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(inAction);
            SendCommandInternal(networkWriter, 0, "Cmd_SetInAction");
        }
    }

    /// <summary>
    /// Reads the Int16 attack id; the server still gates it through CanMakeAction inside
    /// Cmd_HeroAttack.
    /// </summary>
    protected static void InvokeCmdCmd_HeroAttack(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_HeroAttack called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_HeroAttack(reader.ReadInt16());
        }
    }

    /// <summary>
    /// Sends the attack request, or runs it in place on a host.
    /// </summary>
    public void CallCmd_HeroAttack(short attackId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_HeroAttack called on server.");
        }
        else if (isServer)
        {
            Cmd_HeroAttack(attackId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_HeroAttack);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(attackId);
            SendCommandInternal(networkWriter, 0, "Cmd_HeroAttack");
        }
    }

    /// <summary>
    /// Reads the target netId in packed form, matching the packed write in CallCmd_SetTarget.
    /// </summary>
    protected static void InvokeCmdCmd_SetTarget(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SetTarget called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_SetTarget(reader.ReadPackedUInt32());
        }
    }

    /// <summary>
    /// The netId is packed on the wire; a host calls Cmd_SetTarget directly.
    /// </summary>
    public void CallCmd_SetTarget(uint id_netId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SetTarget called on server.");
        }
        else if (isServer)
        {
            Cmd_SetTarget(id_netId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_SetTarget);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32(id_netId);
            SendCommandInternal(networkWriter, 0, "Cmd_SetTarget");
        }
    }

    /// <summary>
    /// No arguments; it clears the hero's current target on the server.
    /// </summary>
    protected static void InvokeCmdCmd_QuitTarget(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_QuitTarget called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_QuitTarget();
        }
    }

    /// <summary>
    /// Argument-free command sender, channel 0.
    /// </summary>
    public void CallCmd_QuitTarget()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_QuitTarget called on server.");
        }
        else if (isServer)
        {
            Cmd_QuitTarget();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_QuitTarget);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            SendCommandInternal(networkWriter, 0, "Cmd_QuitTarget");
        }
    }

    /// <summary>
    /// Reads skill id then button id. Swapping these two reads would apply the cooldown to the
    /// wrong slot.
    /// </summary>
    protected static void InvokeCmdCmd_HeroSkill(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_HeroSkill called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_HeroSkill(reader.ReadInt16(), reader.ReadInt16());
        }
    }

    /// <summary>
    /// Writes skill id before button id, the order InvokeCmdCmd_HeroSkill reads them.
    /// </summary>
    public void CallCmd_HeroSkill(short id_skill, short id_button)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_HeroSkill called on server.");
        }
        else if (isServer)
        {
            Cmd_HeroSkill(id_skill, id_button);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_HeroSkill);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(id_skill);
            networkWriter.Write(id_button);
            SendCommandInternal(networkWriter, 0, "Cmd_HeroSkill");
        }
    }

    /// <summary>
    /// Reads the yaw as an Int16 and applies it through Cmd_SendToServerAngle.
    /// </summary>
    protected static void InvokeCmdCmd_SendToServerAngle(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SendToServerAngle called on client.");
        }
        else
        {
            ((NetPlayerGame)obj).Cmd_SendToServerAngle(reader.ReadInt16());
        }
    }

    /// <summary>
    /// The angle is sent as a short, so the caller rounds it to whole degrees before the call.
    /// </summary>
    public void CallCmd_SendToServerAngle(short angle)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SendToServerAngle called on server.");
        }
        else if (isServer)
        {
            Cmd_SendToServerAngle(angle);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetPlayerGame.kCmdCmd_SendToServerAngle);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(angle);
            SendCommandInternal(networkWriter, 0, "Cmd_SendToServerAngle");
        }
    }

    /// <summary>
    /// Runs once, before the first use of NetPlayerGame. It gives each remote call its id and
    /// registers the matching InvokeX method: target RPCs go through RegisterRpcDelegate like
    /// ordinary RPCs, and commands through RegisterCommandDelegate. Each id must be assigned before
    /// its registration call, since the registration reads the field.
    /// </summary>
    static NetPlayerGame()
    {
        kRpcRpc_Revive = 1610500846;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_Revive, NetPlayerGame.InvokeRpcRpc_Revive);
        kRpcRpc_SetStartStatus = -1112698421;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_SetStartStatus, NetPlayerGame.InvokeRpcRpc_SetStartStatus);
        kRpcRpc_AnimationHeroAttack = -1342146419;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_AnimationHeroAttack, NetPlayerGame.InvokeRpcRpc_AnimationHeroAttack);
        kRpcRpc_AnimationHeroSpell = -858088893;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_AnimationHeroSpell, NetPlayerGame.InvokeRpcRpc_AnimationHeroSpell);
        kRpcRpc_AnimationHeroStunned = 139652334;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_AnimationHeroStunned, NetPlayerGame.InvokeRpcRpc_AnimationHeroStunned);
        kRpcRpc_QuitAnimationHeroStunned = 2132635997;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_QuitAnimationHeroStunned, NetPlayerGame.InvokeRpcRpc_QuitAnimationHeroStunned);
        kRpcRpc_AnimationHeroDead = -720874519;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_AnimationHeroDead, NetPlayerGame.InvokeRpcRpc_AnimationHeroDead);
        kRpcRpc_PopUp = -2027813869;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_PopUp, NetPlayerGame.InvokeRpcRpc_PopUp);
        kRpcRpc_Dead = -897064899;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_Dead, NetPlayerGame.InvokeRpcRpc_Dead);
        kRpcRpc_EnRageAnimation = -1373602027;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kRpcRpc_EnRageAnimation, NetPlayerGame.InvokeRpcRpc_EnRageAnimation);
        kTargetRpcTarget_SendToClientDisplace = -133462299;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kTargetRpcTarget_SendToClientDisplace, NetPlayerGame.InvokeRpcTarget_SendToClientDisplace);
        kTargetRpcTarget_Impacto = 1555410283;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetPlayerGame), NetPlayerGame.kTargetRpcTarget_Impacto, NetPlayerGame.InvokeRpcTarget_Impacto);
        kCmdCmd_SetDataStats = -99744830;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_SetDataStats, NetPlayerGame.InvokeCmdCmd_SetDataStats);
        kCmdCmd_AnimationRunning = -1785661174;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_AnimationRunning, NetPlayerGame.InvokeCmdCmd_AnimationRunning);
        kCmdCmd_SetInAction = 1472698734;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_SetInAction, NetPlayerGame.InvokeCmdCmd_SetInAction);
        kCmdCmd_HeroAttack = 1974462865;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_HeroAttack, NetPlayerGame.InvokeCmdCmd_HeroAttack);
        kCmdCmd_SetTarget = 1579652100;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_SetTarget, NetPlayerGame.InvokeCmdCmd_SetTarget);
        kCmdCmd_QuitTarget = -780145809;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_QuitTarget, NetPlayerGame.InvokeCmdCmd_QuitTarget);
        kCmdCmd_HeroSkill = -1028341272;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_HeroSkill, NetPlayerGame.InvokeCmdCmd_HeroSkill);
        kCmdCmd_SendToServerAngle = -1276485218;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetPlayerGame), NetPlayerGame.kCmdCmd_SendToServerAngle, NetPlayerGame.InvokeCmdCmd_SendToServerAngle);
        // Registers this behaviour with NetworkCRC under its type name, with 0 as the second
        // argument.
        NetworkCRC.RegisterBehaviour("NetPlayerGame", 0);
    }

    /// <summary>
    /// The static id fields below are written into each outgoing message by the CallX methods and
    /// looked up on receipt. Sender and receiver rely on holding the same value for each.
    /// </summary>
    private static int kCmdCmd_SendToServerAngle;

    private static int kRpcRpc_Revive;

    private static int kRpcRpc_SetStartStatus;

    private static int kRpcRpc_AnimationHeroAttack;

    private static int kRpcRpc_AnimationHeroSpell;

    private static int kRpcRpc_AnimationHeroStunned;

    private static int kRpcRpc_QuitAnimationHeroStunned;

    private static int kRpcRpc_AnimationHeroDead;

    private static int kRpcRpc_PopUp;

    private static int kRpcRpc_Dead;

    private static int kRpcRpc_EnRageAnimation;

    private static int kTargetRpcTarget_SendToClientDisplace;

    private static int kTargetRpcTarget_Impacto;

    private static int kCmdCmd_SetDataStats;

    private static int kCmdCmd_AnimationRunning;

    private static int kCmdCmd_SetInAction;

    private static int kCmdCmd_HeroAttack;

    private static int kCmdCmd_SetTarget;

    private static int kCmdCmd_QuitTarget;

    private static int kCmdCmd_HeroSkill;
}
