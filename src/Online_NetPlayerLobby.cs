/*
 * Manages one player's entry in an online lobby. On the server, each new lobby player is placed in
 * a ranura through the lobby events and is removed when none is free; clients wait until
 * index_ranura is set and then show the player there. The local player builds its DataPlayerLobby
 * from stored user data and sends it to the server after checking the honor the host requires.
 * Ranura swaps go from a client command to the server, which applies them and relays them by RPC;
 * the Call and Invoke methods write and read those messages.
 */
using RoboRyanTron.Unite2017.Events;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Online_NetPlayerLobby : NetPlayerLobby
{
    /// <summary>
    /// Written on the server and copied to clients; it stays -1 unless the server-side instance
    /// whose client connection has hostId -1 sets it from bet_honor.
    /// </summary>
    [SyncVar]
    public int serverHonorRequerido = -1;

    public bool userAutorise = false;

    public override void OnStartClient()
    {
        base.OnStartClient();

        if (!isServer)
        {
            if (isPlayerServer)
            {

                // Envía información del modo
                string namePartida = dataPlayerLobby.getNickName() + "_" + ClassTipeGameMode.GetNameGameMode(dataMapConfig.mode_select);

                // The match name is the host's nickname, an underscore, and the name of the
                // selected game mode.
                ActionNetManager.instance.eventLobby.eventSetModoPartida.Invoke(namePartida, dataMapConfig);
            }
            // Espera que el servidor asigne un ranura
            StartCoroutine(Client_WaitForIndexRanura());
        }
        else
        {
            // Verifica si el server local (el autoridad) creó el servidor
            if (connectionToClient.hostId == -1)
            {
                // Obtiene la honor requerida para entrar a la partida
                serverHonorRequerido = ActionNetManager.instance.dataMapConfig.bet_honor;
            }

            // Agrega jugador en un ranura
            ServerAddClientInRanura();
        }
    }

    /// <summary>
    /// Checks every frame until the server has assigned index_ranura, which is -1 until then; only
    /// after that is this player inserted into that ranura on this client.
    /// </summary>
    public IEnumerator Client_WaitForIndexRanura()
    {
        // Espera que el servidor asigne un ranura a este cliente
        yield return new WaitUntil(() => index_ranura != -1);

        // Muestra este cliente en el ranura indicada por el servidor
        ActionNetManager.instance.eventLobby.eventInsertClientInRanura.Invoke(this, index_ranura);
    }

    /// <summary>
    /// The add event returns the ranura chosen for this player, or -1 when none is free; in that
    /// case OnRemoveClicked kicks the player's connection from the server side.
    /// </summary>
    void ServerAddClientInRanura()
    {
        // Asigna un ranura a este jugador
        index_ranura = (ActionNetManager.instance.eventLobby.eventAddClientInRanura.Invoke(this));

        // Si no hay ranuras disponibles, sale del lobby
        if (index_ranura == -1) OnRemoveClicked();
    }

    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();

        // Fills the lobby data from the selected hero and the stored nickname; stats is set to a
        // fixed 0.4.
        DataPlayerLobby dlobby = new DataPlayerLobby();
        
        dlobby.setIdHero(DataStore1.dataUser.GetHeroSelect().data_status.index_hero);
        dlobby.setNickName(DataStore1.dataUser.GetNick());
        dlobby.setLevelHero((short)DataStore1.dataUser.GetHeroSelect().data_status.Level);
        dlobby.stats = 0.4f;
        dlobby.data_loaded = true;
        
        isLocalPlayerLobby = true;

        // The host authorizes itself, marks this entry as the hosting player and takes the map
        // config held by the network manager.
        if (isServer)
        {
            // Envía información del servidor al resto de clientes
            dlobby.user_authorized = UserAuthorized.Authorized;
            CallCmd_setDataLobby(dlobby);

            isPlayerServer = true;
            dataMapConfig = ActionNetManager.instance.dataMapConfig;
        }
        else
        {
            // Reads the required honor from the host's lobby entry and compares it with the user's
            // gloria. With 50 required and 40 held, the player is marked NoAuthorized and removed;
            // with 50 held, the player is authorized.
            serverHonorRequerido = GetServerCliente().serverHonorRequerido;

            if (serverHonorRequerido > (int)DataStore1.dataUser.recursos.gloria)
            {
                // Expulsa a aquellos que su consola de honor sea menor a la requerida por la partida
                dlobby.user_authorized = UserAuthorized.NoAuthorized;

                OnRemoveClicked();
            }
            else
            {
                dlobby.user_authorized = UserAuthorized.Authorized;
            }

            // Envía información del cliente al resto de clientes
            CallCmd_setDataLobby(dlobby);
        }


    }

    public override void SetObserver(NetObserverPlayer observerPlayer)
    {
        observer_player = observerPlayer;
        observerPlayer.player_lobby = this;
        observerPlayer.characterTeam = id_team;

        // In the Moba victory mode the observer starts at level 1; in other modes it takes the
        // hero level sent in the lobby data.
        if(ActionNetManager.instance.dataMapConfig.mode_victory == ModeVictory.Moba)
        {
            observerPlayer.level = 1;
        }
        else
        {
           observerPlayer.level = dataPlayerLobby.level_hero;
        }
        observerPlayer.nickName = dataPlayerLobby.getNickName();
        observerPlayer.characterSimbol = index_ranura;
    }

    /// <summary>
    /// Runs on the server; the isServer check leaves the stored data unchanged anywhere else.
    /// </summary>
    [Command]
    public void Cmd_setDataLobby(DataPlayerLobby dataPlayerLobby)
    {
        if (isServer) this.dataPlayerLobby = dataPlayerLobby;
    }

    /// <summary>
    /// The server applies the swap first and relays it to clients only when ChangeRanura accepts
    /// it, meaning neither index is -1.
    /// </summary>
    [Command]
    public void Cmd_SuggestChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        if (ChangeRanura(indexRanuraDesde, indexRanuraHasta))
        {
            // si el cambion de ranura es valido, notifica a los clientes el resultado
            CallRpc_ChangeRanura(indexRanuraDesde, indexRanuraHasta);
        }
    }

    /// <summary>
    /// The host already applied the swap in Cmd_SuggestChangeRanura, so it ignores the relayed
    /// copy.
    /// </summary>
    [ClientRpc]
    public void Rpc_ChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        // Evita que el servidor se auto ejecute la incruccion
        if (isServer) return;

        ChangeRanura(indexRanuraDesde, indexRanuraHasta);
    }

    /// <summary>
    /// A -1 on either side rejects the swap; otherwise the value returned by the change event
    /// becomes index_ranura.
    /// </summary>
    bool ChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        if (indexRanuraDesde != -1 && indexRanuraHasta != -1)
        {
            index_ranura =ActionNetManager.instance.eventLobby.eventChangeRanura.Invoke(indexRanuraDesde, indexRanuraHasta);
            return true;
        }
        return false;
    }

    public override void OnClientEnterLobby()
    {
        base.OnClientEnterLobby();

        ActionNetManager.instance.eventLobby.eventEnterClientInLobby.Invoke(this);
    }

    /// <summary>
    /// Scans the network manager's lobby slots for the entry flagged isPlayerServer; it returns
    /// null when no slot is flagged, and the as-cast also yields null if that entry is another
    /// type.
    /// </summary>
    public Online_NetPlayerLobby GetServerCliente()
    {
        foreach (NetworkLobbyPlayer lobbyPlayer in ActionNetManager.instance.lobbySlots)
        {
            // Si el cliente es el servidor
            if (lobbyPlayer && ((NetPlayerLobby)lobbyPlayer).isPlayerServer)
            {
                // Retona la referenci
                return lobbyPlayer as Online_NetPlayerLobby;
            }
        }

        return null;
    }

    /// <summary>
    /// On the server, removal kicks this player's client connection; on a client, it asks the
    /// server to disconnect this client.
    /// </summary>
    public override void OnRemoveClicked()
    {
        if (isServer)
        {
            ActionNetManager.instance.SendClientKickPlayer(connectionToClient, TypeDisconnectClient.by_server);
        }
        else if (isClient)
        {
            ActionNetManager.instance.SendServerKickMy(connectionToServer, TypeDisconnectClient.by_client_self);
        }
    }

    public override void OnReadyClicked()
    {
        SendReadyToBeginMessage();
    }

    public void OnNotReadyClicked()
    {
        SendNotReadyToBeginMessage();
    }

    private void OnDestroy()
    {
        event_on_destroy?.Invoke();
    }

    /// <summary>
    /// Reads the two ints in the same order CallCmd_SuggestChangeRanura wrote them, then runs the
    /// command on the target object, but only while the server is active.
    /// </summary>
    protected static void InvokeCmdCmd_SuggestChangeRanura(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_SuggestChangeRanura called on client.");
        }
        else
        {
            ((Online_NetPlayerLobby)obj).Cmd_SuggestChangeRanura(reader.ReadInt32(), reader.ReadInt32());
        }
    }

    /// <summary>
    /// On the host, the command runs directly. Otherwise, it writes a header, the registered
    /// command id, this object's netId and both indexes, and sends them to the server.
    /// </summary>
    public void CallCmd_SuggestChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_SuggestChangeRanura called on server.");
        }
        else if (isServer)
        {
            Cmd_SuggestChangeRanura(indexRanuraDesde, indexRanuraHasta);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)Online_NetPlayerLobby.kCmdCmd_SuggestChangeRanura);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(indexRanuraDesde);
            networkWriter.Write(indexRanuraHasta);
            SendCommandInternal(networkWriter, 0, "Cmd_SuggestChangeRanura");
        }
    }

    /// <summary>
    /// Reads the DataPlayerLobby with the reader that matches the writer used in
    /// CallCmd_setDataLobby.
    /// </summary>
    protected static void InvokeCmdCmd_setDataLobby(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command Cmd_setDataLobby called on client.");
        }
        else
        {
            ((Online_NetPlayerLobby)obj).Cmd_setDataLobby(Unity.GeneratedNetworkCode._ReadDataPlayerLobby_None(reader));
        }
    }

    public void CallCmd_setDataLobby(DataPlayerLobby dataPlayerLobby)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function Cmd_setDataLobby called on server.");
        }
        else if (isServer)
        {
            Cmd_setDataLobby(dataPlayerLobby);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)Online_NetPlayerLobby.kCmdCmd_setDataLobby);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            Unity.GeneratedNetworkCode._WriteDataPlayerLobby_None(networkWriter, dataPlayerLobby);
            SendCommandInternal(networkWriter, 0, "Cmd_setDataLobby");
        }
    }

    protected static void InvokeRpcRpc_ChangeRanura(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC Rpc_ChangeRanura called on server.");
        }
        else
        {
            ((Online_NetPlayerLobby)obj).Rpc_ChangeRanura(reader.ReadInt32(), reader.ReadInt32());
        }
    }

    /// <summary>
    /// Only an active server sends this; the two indexes are written in the order
    /// InvokeRpcRpc_ChangeRanura reads them.
    /// </summary>
    public void CallRpc_ChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function Rpc_ChangeRanura called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)Online_NetPlayerLobby.kRpcRpc_ChangeRanura);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(indexRanuraDesde);
            networkWriter.Write(indexRanuraHasta);
            SendRPCInternal(networkWriter, 0, "Rpc_ChangeRanura");
        }
    }

    /// <summary>
    /// Binds each command and RPC id to its Invoke handler so that incoming messages reach the
    /// right method; these ids must match the ones the Call methods write.
    /// </summary>
    static Online_NetPlayerLobby()
    {
        kCmdCmd_SuggestChangeRanura = -1767389762;
        NetworkBehaviour.RegisterCommandDelegate(typeof(Online_NetPlayerLobby), Online_NetPlayerLobby.kCmdCmd_SuggestChangeRanura, Online_NetPlayerLobby.InvokeCmdCmd_SuggestChangeRanura);
        kCmdCmd_setDataLobby = -2083789787;
        NetworkBehaviour.RegisterCommandDelegate(typeof(Online_NetPlayerLobby), Online_NetPlayerLobby.kCmdCmd_setDataLobby, Online_NetPlayerLobby.InvokeCmdCmd_setDataLobby);
        kRpcRpc_ChangeRanura = -629950246;
        NetworkBehaviour.RegisterRpcDelegate(typeof(Online_NetPlayerLobby), Online_NetPlayerLobby.kRpcRpc_ChangeRanura, Online_NetPlayerLobby.InvokeRpcRpc_ChangeRanura);
        NetworkCRC.RegisterBehaviour("Online_NetPlayerLobby", 0);
    }

    private static int kCmdCmd_SuggestChangeRanura;

    private static int kCmdCmd_setDataLobby;

    private static int kRpcRpc_ChangeRanura;
}
