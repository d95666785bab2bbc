using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Lobby player for one slot, synced from the server to all clients, and linked to its in-game
/// observer once the game scene loads.
/// </summary>
public abstract class NetPlayerLobby : NetworkLobbyPlayer
{
	public NetObserverPlayer observer_player;

	//****************************** Netvroke Field Player ******************************

	[SyncVar]
	public DataMapConfig dataMapConfig;

	//en el Dto para enviar al servidor, tenemos los stats de los caracters que estan habilitados para el jugador
	//en el Dto que se nos trae del server, tenemos el valor del szXml
	[SyncVar]
	public DataPlayerLobby dataPlayerLobby;

	[SyncVar]
	public bool isPlayerServer;

	/// <summary>
	/// -1 means no slot assigned yet.
	/// </summary>
	[SyncVar]
	public short index_ranura = -1;

	/// <summary>
	/// -1 means no player id assigned yet.
	/// </summary>
	[SyncVar]
	public short id_player = -1;

	[SyncVar]
	public short id_team;

	//Se utiliza para saber en cada escena de juego, el jugador que se ha creado la escena
	public bool isLocalPlayerLobby;

	/// <summary>
	/// Callback for when this player object is destroyed; callers must check for null.
	/// </summary>
	public Action event_on_destroy;

	/// <summary>
	/// Only the world and map are copied on the server; the other config fields keep their prefab
	/// values until synced.
	/// </summary>
	public override void OnStartServer()
	{
		dataMapConfig.world_select = ActionNetManager.instance.dataMapConfig.world_select;
		dataMapConfig.map_select = ActionNetManager.instance.dataMapConfig.map_select;
	}

	//Este metodo, es lo que se establece en un componente dinamico de los Elementos de ranura,
	//Esto se hace para cuando se le de al Client una opcion externa al radioButton que permita su full screem, para que quite la ranura
	public virtual void OnRemoveClicked()
    {
    }

   //metodo para establecer el enlace de playerlobby y observer
   public virtual void SetObserver(NetObserverPlayer observer_player)
    {
    }

	/// <summary>
	/// Empty by default; subclasses supply the ready behaviour.
	/// </summary>
	public virtual void OnReadyClicked()
	{
		
	}

	public short Networkid_player
	{
		get
		{
			return id_player;
		}
		set
		{
			base.SetSyncVar<short>(value, ref id_player, 16u);
		}
	}

	public short Networkid_team
	{
		get
		{
			return id_team;
		}
		set
		{
			base.SetSyncVar<short>(value, ref id_team, 32u);
		}
	}
}
