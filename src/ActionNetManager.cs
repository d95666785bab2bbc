/*
 * Extends the lobby network manager with host and client start and stop, a singleton, and per-mode
 * player limits. Start reads the port from NetworkDB, clears the lobby scene and publishes the
 * singleton that EventNetManager and LocalPlayerLobby read. The waitForClients flag is shared with
 * EventNetManager, which only admits remote clients while it is true. Stopping first kicks every
 * client, then stops client and host one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class ActionNetManager : EventNetManager 
{
	//*************************** Singleton ***************************

	public TypeNetworkConfig TypeNet;
	//Gestor de Presfabs de Engine
	public NetworkDB NetworkDB;

	public static ActionNetManager instance;

	/// <summary>
	/// Its handlers are registered on connections by EventNetManager, so it must be assigned before
	/// any connection is made.
	/// </summary>
	public WaitForLoadScene waitForLoadScene;
	
	//Gestor de escenas
	public GestorSceneLobby gestorSceneLobby;

	//*********************************** Flags ***********************************

	[Header("Flags")]
	public bool inGame;
	public bool waitForClients;

	//************* Configuracion del juego *************

	[Header("Configuracion del juego")]
	public DataMapConfig dataMapConfig;

	//************* Honor Total apostado *************

	[Header("Honor Total apostado")]
	public int amountBetHonor;

	void Start()
	{
		UpdateSetting();

		ChangeLobbyScene(null);
		inGame = false;

		// The instance is published last, so code reading ActionNetManager.instance before Start
		// has run sees null.
		instance = this;
	}

	private void OnValidate()
	{
		// OnValidate also runs in the editor whenever inspector values change, which keeps the
		// port in step with NetworkDB while editing.
		UpdateSetting();
	}

	private void UpdateSetting()
	{
		if (networkPort != NetworkDB.GetNetworkSetting(TypeNet).NetworkPort)
		{
			networkPort = NetworkDB.GetNetworkSetting(TypeNet).NetworkPort;
			Debug.Log("El puerto se configura en el prefab [" + NetworkDB.name + "]");
		}
	}

	public static void DestroyLobby()
	{
		if (instance)
		{
			Destroy(instance.gameObject);
		}
		instance = null;
		// The static NetworkManager reference is cleared as well, so nothing later reaches the
		// destroyed manager through it.
		NetworkManager.singleton = null;
	}

	private void ChangeLobbyScene(string nameSceneLobby)
	{
		networkSceneName = lobbyScene = nameSceneLobby;
	}

	public void ClientStart(string server_address)
	{
		ChangeLobbyScene(null);
		networkAddress = server_address;
		StartClient();
	}


	public void ServerStart()
	{
		//Hacemos que la escena del Lobby, sea cargada con esperas en el primer envio a todos de la escena
		ChangeLobbyScene(gestorSceneLobby.nameSceneLobby);
		// While this is true and serverAcceptClient returns true, EventNetManager accepts remote
		// connections; ReadyForStartMessageHandler sets it back to false.
		waitForClients = true;
		StartHost();
	}

	public void ServerStopToBack()
    {
		ServerStop();

		//Hacemos en lugar de que invocara el Server Change Scene, tambien se envie la corrotina antes, por eso establecemos a null la scene
		ChangeLobbyScene(null);
	}

	public void ServerStopOnGame()
	{
		ChangeLobbyScene(gestorSceneLobby.nameSceneStatistics);
		ServerStop();
	}

	private void ServerStop()
	{
		inGame = false;
		waitForClients = false;

		KickAllPlayers();
		// The one-second delay leaves time for the kick messages to go out before the host shuts
		// down.
		StartCoroutine(DelayStopHost());
	}

	public IEnumerator DelayStopHost()
    {
		yield return new WaitForSeconds(1f);

		StopClient();
		StopHost();

		if (onServerDisconect!=null)
        {
			onServerDisconect.Invoke();
        }
    }

	public void SetLimiteGame(DataMapConfig dataMapConfig)
	{

		// Mode and player count pick the limits. For example, Equipo with four players and Moba
		// victory gives minPlayers 1, maxPlayers 4 and four lobby slots. Enum values with no case
		// leave the current limits unchanged.
		switch (dataMapConfig.mode_select)
		{
			case TypeGameMode.Equipo:
				switch (dataMapConfig.number_client)
				{
					case NumberClient.two:

						if (dataMapConfig.mode_victory == ModeVictory.Moba || dataMapConfig.mode_victory == ModeVictory.Aventura ||
							dataMapConfig.mode_victory == ModeVictory.Survival)
						{
							minPlayers = 1;
						}
						else
						{
							minPlayers = 2;
						}

						maxPlayers = 2;
						lobbySlots = new NetworkLobbyPlayer[2];
						break;
					case NumberClient.four:
						minPlayers = dataMapConfig.mode_victory == ModeVictory.Moba ? 1 : 2;
						maxPlayers = 4;
						lobbySlots = new NetworkLobbyPlayer[4];
						break;
					case NumberClient.six:
						minPlayers = dataMapConfig.mode_victory == ModeVictory.Moba ? 1 : 2;
						maxPlayers = 6;
						lobbySlots = new NetworkLobbyPlayer[6];
						break;
				}
				break;
			case TypeGameMode.Todos:
				switch (dataMapConfig.number_client)
				{
					case NumberClient.two:
						minPlayers = 2;
						maxPlayers = 2;
						lobbySlots = new NetworkLobbyPlayer[2];
						break;
					case NumberClient.four:
						minPlayers = 2;
						maxPlayers = 4;
						lobbySlots = new NetworkLobbyPlayer[4];
						break;
					case NumberClient.six:
						minPlayers = 2;
						maxPlayers = 6;
						lobbySlots = new NetworkLobbyPlayer[6];
						break;
				}
				break;
			case TypeGameMode.Asedio:
				switch (dataMapConfig.number_client)
				{
					case NumberClient.two:
						minPlayers = 1;
						maxPlayers = 2;
						lobbySlots = new NetworkLobbyPlayer[2];
						break;
					case NumberClient.four:
						minPlayers = 1;
						maxPlayers = 4;
						lobbySlots = new NetworkLobbyPlayer[4];
						break;
					case NumberClient.six:
						minPlayers = 1;
						maxPlayers = 6;
						lobbySlots = new NetworkLobbyPlayer[6];
						break;
				}
				break;
		}
	}

	public override void ClienteDesconectByServer(NetworkMessage netMsg)
	{
		// On the host, this returns early, so the host's own client ignores the kick that
		// KickAllPlayers broadcasts to every connection.
		if (NetworkServer.active)
			return;

		KickMsg msg = netMsg.ReadMessage<KickMsg>();

		// The three listed reasons all disconnect the connection, and any other reason is ignored.
		switch (msg.tipo_desconect)
		{
			case TypeDisconnectClient.max_player:
				netMsg.conn.Disconnect();
				break;
			case TypeDisconnectClient.by_server:
				netMsg.conn.Disconnect();
				break;
			case TypeDisconnectClient.by_client_self:
				netMsg.conn.Disconnect();
				break;
		}
	}

	public override void ClientDesconectSelf(NetworkMessage netMsg)
	{
		Debug.Log("El cliente (" + netMsg.conn.hostId + ") fue desconectado");
		// The reply is sent back with reason by_server, and SendClientKickPlayer closes the
		// connection 0.2 seconds later.
		SendClientKickPlayer(netMsg.conn, TypeDisconnectClient.by_server);
	}

	public static NetPlayerLobby LocalPlayerLobby()
	{
		foreach (var player in instance.lobbySlots)
		{
			if (player)
			{
				// The cast throws if a slot holds a lobby player that is not a NetPlayerLobby.
				NetPlayerLobby netPlayerLobby = (NetPlayerLobby)player;
				if (netPlayerLobby.isLocalPlayerLobby)
				{
					return netPlayerLobby;
				}
			}
		}
		return null;
	}
}
