/*
 * Runs a player-controlled observer with client-side prediction. When the local player is a remote
 * client, InstanceHero spawns a MarionetaPlayer puppet, turns off the CharacterController and
 * switches NetworkTransform to SyncTransform. Mover timestamps each step and sends it through
 * Cmd_SendToServerMotion. The server applies it with CharacterController.Move and, for a remote
 * owner, returns the resulting position through Target_SendToClientMotion, which the puppet
 * reconciles against the steps it recorded. Spawn placement comes from WordConfiguration through
 * ServerStartPlayers, after which SetStartStatus and SetStatus place the object and build the hero
 * on each peer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetObserverPlayer : NetObserver
{
    public CharacterController cc;
    public NetPlayerLobby player_lobby;
    public MarionetaPlayer marioneta_prefab;
    public MarionetaPlayer marioneta_player;

    public override bool IsHeroLocalServer ()
    {
        return isLocalPlayer && isServer;
    }

    /// <summary>
    /// True only on the owning client of a game where this peer is not the host.
    /// </summary>
    public bool IsHeroLocalClientExterno ()
    {
        return isLocalPlayer && !isServer;
    }

    public override bool IsHeroNoLocalClientExterno ()
    {
        // True on every non-server peer, the owning client included.
        return !isServer;
    }
    #region Overrides
    /// <summary>
    /// The CharacterController is disabled so the dead hero's observer can no longer be moved by
    /// Cmd_SendToServerMotion.
    /// </summary>
    public override void OnHeroDead ()
    {
        SetEnableCharacterController (false);
        target_observer.gameObject.SetActive (false);
    }

    public void SetEnableCharacterController (bool enable) 
    {
        cc.enabled = enable;
    }

    public override void Impacto (MagnitudeType effectMagnitude)
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(effectMagnitude);
    }

    /// <summary>
    /// Ubicacion del Observer en la posición
    /// </summary>
    [TargetRpc(channel = 1)]
    public void Target_SendToClientMotion(NetworkConnection target, Vector3 position, float time_emit)
    {
        // Pairs the server's authoritative position with the original emit time so the puppet can
        // find the matching recorded step.
        NetDataMotion net_data_motion = new NetDataMotion(position, time_emit);
        marioneta_player.reconciliacionClienteServer(net_data_motion);
    }

    #endregion
    #region CMC

    public override IEnumerator ReviveHero (Vector3 start_pos, Vector3 start_rotation)
    {
        CallRpc_Revive(start_pos, start_rotation, characterTeam, level, nickName, ds.index_hero, characterSimbol);
        yield return new WaitForSeconds(1);
        NetworkheroActive = true;
    }


    #endregion



    [Command]
    public void Cmd_SendToServerMotion(Vector3 delta_motion, float time_emit)
    {
        
        // The server moves the controller by the sent vector. The result is sent back only to a
        // remote owner, because on the host the owner already has the moved controller.
        if (isServer)
        {
            cc.Move(delta_motion);
            if (!isLocalPlayer)
            {
                CallTarget_SendToClientMotion(connectionToClient, cc.transform.position, time_emit);
            }
        }
    }

	#region Instancias
	
    /// <summary>
    /// The three conditions are mutually exclusive and cover every case, so exactly one hero is
    /// created: a puppet-backed hero for a remote owner, and a controller-driven hero for the
    /// host's own player and for every non-owned copy.
    /// </summary>
    public override void InstanceHero (short index_hero)
    {
        if (IsHeroLocalClientExterno ())
        {
            //Ejecuta una maroqueta para simular movimientos, se envia el cmd
            marioneta_player = Instantiate (marioneta_prefab);

            marioneta_player.observerPlayer = this;
            SetEnableCharacterController (false);
            nt.transformSyncMode = NetworkTransform.TransformSyncMode.SyncTransform;
            player.IntantiateHero (this, marioneta_player, index_hero, transform.position, transform.rotation);
        }

        if (IsHeroLocalServer ())
        {
            SetEnableCharacterController (true);
            player.IntantiateHero (this, index_hero, transform.position, transform.rotation);
        }
        if (!isLocalPlayer)
        {
            SetEnableCharacterController (true);
            player.IntantiateHero (this, index_hero, transform.position, transform.rotation);
        }
        target_observer.gameObject.SetActive (true);
    }

    /// <summary>
    /// Runs only on the owning peer. It loads the selected hero's status and its three skill button
    /// ids from DataStore1, then sends ds to the server.
    /// </summary>
    public void StartThenLoadSceneWorld ()
    {
        if (isLocalPlayer)
        {
            //Envia al server los datos desde el dataUser
            Networkds = DataStore1.dataUser.GetHeroSelect ().data_status;
            idSkillButton = new int[3]
            {DataStore1.dataUser.GetHeroSelect ().idSkillButton_0,
            DataStore1.dataUser.GetHeroSelect ().idSkillButton_1,
            DataStore1.dataUser.GetHeroSelect ().idSkillButton_2};
            CallCmd_SetDataStats (ds);
        }
    }

    #region Server
    /// <summary>
    /// The start transform is chosen by the world configuration and fed back into
    /// SetStartTransform. With a ConfigPoss_Asedio, for example, each player consumes the next
    /// remaining StartPoint. The hero becomes active one second later.
    /// </summary>
    public override IEnumerator ServerStartPlayers ()
    {
        yield return new WaitForSeconds (1);
        WordConfiguration.instance.PositionToPlayer (characterTeam, SetStartTransform);
        yield return new WaitForSeconds (1);
        NetworkheroActive = true;
    }

    public override void Revive (Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        StartCoroutine (CorrutineRevive (startPos, startRotate, characterTeam, level, nickName, index_hero, index_ranura));
    }

    /// <summary>
    /// The existing hero is destroyed first, and SetStatus then builds a new one. Two frames pass
    /// before listeners hear of the revival.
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

    //Inicializa el script NetObserver en el Server y los Cliente que no son el Local 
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
    /// Only a remote owner has a puppet, so the puppet's start transform is set only there. The
    /// hero's transform is set on every peer.
    /// </summary>
    public void SetStatus (Vector3 startPos, Vector3 startRotate, short characterTeam, short level, string nickName, short index_hero, short index_ranura)
    {
        this.index_hero = index_hero;
        InstanceHero (index_hero);
        this.characterTeam = characterTeam;
        this.level = level;
        this.nickName = nickName;
        this.characterSimbol = index_ranura;
        player.Hero().name = "HERO[" + nickName + "](" + (isLocalPlayer ? "local" : "cliente") + ")";
        //set position
        if (marioneta_player)
        {
            marioneta_player.setStartTransform(startPos, startRotate);
        }
        this.player.Hero().setStartTransform(startPos, startRotate);
        load_all = true;
    }
    #endregion

    #endregion


    /// <summary>
    /// The destination is sent as a motion delta, stamped with Time.time. A non-server peer also
    /// applies it to its puppet right away and records the delta, the puppet's position after the
    /// move and the stamp. When the server's answer for that stamp arrives, it is compared with
    /// this record. This branch assumes InstanceHero created a puppet.
    /// </summary>
    public override void Mover (Vector3 destination)
    {
        float time_emit = Time.time;
        CallCmd_SendToServerMotion(destination, time_emit);

        
        if (!isServer)
        {
            marioneta_player.setMovement(destination);
            Vector3 pos_base = marioneta_player.transform.position;
            marioneta_player.list_data_motion.Add(new NetDataMotion(destination, pos_base, time_emit));
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// Reads the arguments in the order CallCmd_SendToServerMotion writes them, first the Vector3
    /// and then the float.
    /// </summary>
    protected static void InvokeCmdCmd_SendToServerMotion(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SendToServerMotion called on client.");
        }
        else
        {
            ((NetObserverPlayer)obj).Cmd_SendToServerMotion(reader.ReadVector3(), reader.ReadSingle());
        }
    }

    /// <summary>
    /// The host calls the command body directly. A remote client serializes a header, the command
    /// hash, this object's netId and the two arguments, then sends them on channel 0.
    /// </summary>
    public void CallCmd_SendToServerMotion(Vector3 delta_motion, float time_emit)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SendToServerMotion called on server.");
        }
        else if (isServer)
        {
            Cmd_SendToServerMotion(delta_motion, time_emit);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)NetObserverPlayer.kCmdCmd_SendToServerMotion);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(delta_motion);
            networkWriter.Write(time_emit);
            SendCommandInternal(networkWriter, 0, "Cmd_SendToServerMotion");
        }
    }

    /// <summary>
    /// The target parameter is filled with the client's ready connection, because the sender
    /// already chose the recipient.
    /// </summary>
    protected static void InvokeRpcTarget_SendToClientMotion(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("TargetRPC Target_SendToClientMotion called on server.");
        }
        else
        {
            ((NetObserverPlayer)obj).Target_SendToClientMotion(ClientScene.readyConnection, reader.ReadVector3(), reader.ReadSingle());
        }
    }

    /// <summary>
    /// A local connection to the server is rejected. Otherwise the hash, netId, position and time
    /// are written and sent on channel 1, matching the attribute.
    /// </summary>
    public void CallTarget_SendToClientMotion(NetworkConnection target, Vector3 position, float time_emit)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("TargetRPC Function Target_SendToClientMotion called on client.");
        }
        else if (target is ULocalConnectionToServer)
        {
            Debug.LogError("TargetRPC Function Target_SendToClientMotion called on connection to server");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)NetObserverPlayer.kTargetRpcTarget_SendToClientMotion);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(position);
            networkWriter.Write(time_emit);
            SendTargetRPCInternal(target, networkWriter, 1, "Target_SendToClientMotion");
        }
    }

    /// <summary>
    /// Maps each hash to its invoke handler. Every peer must register the same values for incoming
    /// commands and RPCs to find their handlers.
    /// </summary>
    static NetObserverPlayer()
    {
        kCmdCmd_SendToServerMotion = 1057286503;
        NetworkBehaviour.RegisterCommandDelegate(typeof(NetObserverPlayer), NetObserverPlayer.kCmdCmd_SendToServerMotion, NetObserverPlayer.InvokeCmdCmd_SendToServerMotion);
        kTargetRpcTarget_SendToClientMotion = -221623610;
        NetworkBehaviour.RegisterRpcDelegate(typeof(NetObserverPlayer), NetObserverPlayer.kTargetRpcTarget_SendToClientMotion, NetObserverPlayer.InvokeRpcTarget_SendToClientMotion);
        NetworkCRC.RegisterBehaviour("NetObserverPlayer", 0);
    }

    /// <summary>
    /// This class adds no synced fields, so serialization is the base class's alone.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = false;
        bool flag2 = base.OnSerialize(writer, forceAll);
        return flag || flag2;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    private static int kTargetRpcTarget_SendToClientMotion;

    private static int kCmdCmd_SendToServerMotion;
}
