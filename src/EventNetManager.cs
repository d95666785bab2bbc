/*
 * Adds events, a connection gate and a kick protocol to the lobby network manager. Server connects
 * from remote hosts are admitted only when the accept delegate and ActionNetManager.waitForClients
 * both allow it; the rest get a KickMsg. Client connections register handlers for kick, ready, and
 * scene-load messages. A kick is a KickMsg followed by a forced disconnect 0.2 seconds later, so
 * the receiver has time to handle it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public abstract class EventNetManager : NetworkLobbyManager
{
	public SimpleEvent onServerDisconect;

	public SimpleEvent onClientDisconect;

	public SimpleEvent onClientConnect;

	public EventCountPlayerChange onLobbyCountPlayerChange;

	public DelegateEventLobby eventLobby;

	//Bandera para evitar lanzar en Startap el evento del lobby
	public bool enableUpdateBroadCast = false;

	//El servidor recibe que el cliente le atiende su desconectado, por tanto lo desconecta
	public abstract void ClienteDesconectByServer(NetworkMessage netMsg);
	public abstract void ClientDesconectSelf(NetworkMessage netMsg);

	public override void OnLobbyServerConnect(NetworkConnection conn)
	{
		base.OnLobbyServerConnect(conn);
		if(enableUpdateBroadCast)
        {
			if (onLobbyCountPlayerChange != null)
			{
				onLobbyCountPlayerChange.Invoke(true);
			}
		}
	}

	public override void OnLobbyServerDisconnect(NetworkConnection conn)
	{
		base.OnLobbyServerDisconnect(conn);
		if(enableUpdateBroadCast)
        {
			if (onLobbyCountPlayerChange != null)
			{
				onLobbyCountPlayerChange.Invoke(false);
			}
		}
	}

	public override void OnClientDisconnect(NetworkConnection conn)
	{
		base.OnClientDisconnect(conn);

		if (onClientDisconect != null)
		{
			onClientDisconect.Invoke();
		}
	}

	public override void OnServerConnect(NetworkConnection conn)
	{
		base.OnServerConnect(conn);

		//El id del host, es el id del cliente asi mismo
		if (conn.hostId != -1)
		{
			if (!eventLobby.serverAcceptClient() || !ActionNetManager.instance.waitForClients)
			{
				Debug.Log("Expulsando al cliente.");
				// The short delay lets the connection finish setting up before the kick message is
				// sent.
				StartCoroutine(SendClientKickPlayer(conn, TypeDisconnectClient.max_player, 0.05f));
			}
			else
			{
				Debug.Log("Nuevo cliente conectado");
				//Este caso , es para manejar la desconexion de los clientes externos

				//Capturamos el mensaje enviado por el cliente en caso de que se desconecte el cliente
				conn.RegisterHandler(KickMsg.MsgId, ClientDesconectSelf);
			}
		}
		else
		{
			// The host's own connection handles ClientLoadSceneGameMsg through waitForLoadScene.
			conn.RegisterHandler(ClientLoadSceneGameMsg.MsgId, ActionNetManager.instance.waitForLoadScene.OnServer_ClienteLoadSceneGame);
		}
	}

	public override void OnClientConnect(NetworkConnection conn)
	{
		base.OnClientConnect(conn);

		if (conn.hostId == -1)
		{
			Debug.Log("Client server del servidor");
		}
		else
		{
			Debug.Log("Cliente externo del servidor");
		}

		//Capturamos el mensaje enviado por el Server Host en caso de expulsar al cliente
		conn.RegisterHandler(KickMsg.MsgId, ClienteDesconectByServer);
		conn.RegisterHandler(RedyForStartMsg.MsgId, ReadyForStartMessageHandler);
		conn.RegisterHandler(ConfirmToClientMsg.MsgId, ActionNetManager.instance.waitForLoadScene.OnClient_ConfirmToClient);
		conn.RegisterHandler(AllClientsLoadSceneGame.MsgId, ActionNetManager.instance.waitForLoadScene.OnClient_AllClientsLoadSceneGame);

		if (onClientConnect != null)
		{
			onClientConnect.Invoke();
		}
	}

	public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
	{
		NetPlayerLobby netPlayerLobby = lobbyPlayer.GetComponent<NetPlayerLobby>();
		NetObserverPlayer netObserverPlayer = gamePlayer.GetComponent<NetObserverPlayer>();

		// Both objects must carry these components, because the observer link is made before the
		// base handling runs.
		netPlayerLobby.SetObserver(netObserverPlayer);

		return base.OnLobbyServerSceneLoadedForPlayer(lobbyPlayer, gamePlayer);
	}

	public IEnumerator SendClientKickPlayer(NetworkConnection conn, TypeDisconnectClient tipoDesconect, float delay)
	{
		yield return new WaitForSeconds(delay);
		SendClientKickPlayer(conn, tipoDesconect);
	}

	public void SendClientKickPlayer(NetworkConnection conn, TypeDisconnectClient tipoDesconect)
	{
		KickMsg msg = new KickMsg();

		msg.tipo_desconect = tipoDesconect;

		conn.Send(KickMsg.MsgId, msg);

		// The forced disconnect comes after the message, so the client can first receive the
		// reason.
		StartCoroutine(ForzarDisconnect(conn));
	}

	public void SendServerKickMy(NetworkConnection conn, TypeDisconnectClient tipoDesconect)
    {
		KickMsg msg = new KickMsg();
		msg.tipo_desconect = tipoDesconect;

		// Unlike SendClientKickPlayer, this only sends the message and leaves closing the
		// connection to the receiver.
		conn.Send(KickMsg.MsgId, msg);
	}

	private IEnumerator ForzarDisconnect(NetworkConnection conn)
	{
		yield return new WaitForSeconds(0.2f);
		//Desconectamos del servidor al cliente
		conn.Disconnect();
	}

	public void KickAllPlayers()
	{
		KickMsg msg = new KickMsg();
		msg.tipo_desconect = TypeDisconnectClient.by_server;

		NetworkServer.SendToAll(KickMsg.MsgId, msg);
	}

	//Metodo para empezar el juego
	public void SendRedyForStart()
	{
		RedyForStartMsg msg = new RedyForStartMsg();
		NetworkServer.SendToAll(RedyForStartMsg.MsgId, msg);
	}

	public void ReadyForStartMessageHandler(NetworkMessage netMsg)
	{
		if(eventLobby.eventRedyForStart!=null)
        {
			eventLobby.eventRedyForStart.Invoke();
			// waitForClients is cleared only when a listener is set, so with no listener the
			// server keeps accepting clients.
			ActionNetManager.instance.waitForClients = false;
		}
	}

	public override void ServerChangeScene(string sceneName)
	{
		base.ServerChangeScene(sceneName);
	}


	public override void OnClientSceneChanged(NetworkConnection conn)
	{
		Debug.Log("El cliente va a cargar la escena");
		base.OnClientSceneChanged(conn);
	}

	public override void OnLobbyClientSceneChanged(NetworkConnection conn)
	{
		Debug.Log("El cliente termino de cargar la escena");
		base.OnLobbyClientSceneChanged(conn);
	}
}
