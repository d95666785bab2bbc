/*
 * Shared declarations for the game's modes: enums for resources, weapons, scenes, match rules and
 * purchases, plain data structs passed to popups and over the network, and delegate signatures for
 * lobby, hero and match events. GeneratedNetworkCode writes and reads DataMapConfig field by
 * field, so that struct's field order and the numbers behind its enums are part of the network
 * format.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

[System.Serializable]
public struct ConfigRanura
{
	public int index_team;
}

/// <summary>
/// The combined members name resource pairs and the triple, but they are ordinary sequential values
/// from 0 to 6, not bit flags, so they cannot be built with |.
/// </summary>
public enum TypeResourse
{
	Coint,
	Carne,
	Diamantes,
	Coint_Diamantes,
	Coint_Carne,
	Diamantes_Carne,
	Coint_Diamantes_Carne
}

[System.Serializable]
public enum WeaponType
{
	GreatSword,
	DualSword,
	MagicShield,
	HeavyGunner,
	Axe,
	Bow,
	Book,
	Spear,
	Staff
}

	public enum SceneRedirect{
		Multyplayer,
		Adventure,
		Survival
	}

public struct DataPopup_World{
    public int world;
}
public struct DataPopup_Info{
    public int worldAventura;
    public DataAppLevel dataAppLevel;
    public DataUserLevel dataUserLevel;
}
public struct DataPopup_Record{
    public DataUserLevel dataUserLevel;
}
public struct DataPopup_Starts{

    public Adventure.Adv_Tabloide tabloide;
    public Adventure.Adv_Node node;


}
[System.Serializable]
public enum MessageStatus
{
    /// <summary>
    /// RESULT_OK is -1 and the error codes carry explicit numbers. RESULT_USER_CANCELLED and
    /// RESULT_CANCELED are both 5, so a value of 5 equals either name.
    /// </summary>
    RESULT_OK = -1,
    RESULT_ERROR_GENERIC_FAILURE = 1,
    RESULT_ERROR_NO_SERVICE = 4,
    RESULT_ERROR_NULL_PDU = 3,
    RESULT_ERROR_RADIO_OFF = 2,
    RESULT_USER_CANCELLED = 5,
    RESULT_CANCELED = 5
}

public enum TypeView
{
    FreeView,
    /// <summary>
    /// LocalView is an alias of FreeView, and both are 0. AllyView therefore continues at 1.
    /// </summary>
    LocalView = FreeView,
    AllyView
}

public enum EndGameState
{
    None = -1,
    Victory,
    GameOver,
    Disconnect
}

public delegate void OnHeroDead(DataHeroStatistics kiler, DataHeroStatistics dead);

public delegate void SimpleEvent();
public delegate void EventEndGame(int team_victory);
public delegate void EventEnterClientInLobby(Online_NetPlayerLobby playerL);
public delegate short EventAddClientInRanura(Online_NetPlayerLobby playerL);
public delegate short EventChangeRanura(int indexRanuraDesde, int indexRanuraHasta);
public delegate void EventInsertClientInRanura(Online_NetPlayerLobby playerL, short indexRanura);
public delegate void EventHeroActive(bool activar);
public delegate void EventInColdown(int id_skill);
public delegate void EventCountPlayerChange(bool add);
public delegate void EventHeroRevive();
public delegate void EventInitGame();
public delegate void eventClientDisconect(KickMsg infoDisconnect);
public delegate void EventReceivedBroadcast(string ip, string[] data);
public delegate void EventBroadCastUpdate(BroadCastPartidaCreada bc);
public delegate void EventSetModoPartida(string namePartida, DataMapConfig dataMapConfig);
public delegate void EventHeroDead(DataHeroDead dataHeroDead);
public struct DataHeroDead
{
	public uint netId_killer;
	public uint netId_dead;
}

public enum RFX4_ShaderProperties
{
	_TintColor,
	_Cutoff,
	_Color,
	_EmissionColor,
	_MaskPow,
	_Cutout,
	_Speed,
	_BumpAmt
}

public enum RFX4_TextureShaderProperties
{
	_MainTex,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
	_BumpTex,
	_EmissionTex
}

[System.Serializable]
public struct ScheduledEvent
{
	public int minute;
	public int second;
    public Action action;
}

public delegate bool ServerAcceptClient();

public enum TypeGameMode
{
    /// <summary>
    /// DataMapConfig carries the explicit numbers 2, 3 and 4 over the network, so integers cast
    /// into this enum must use those numbers rather than positions.
    /// </summary>
    None = -1,
    Equipo = 2,
    Todos = 3,
    Asedio = 4
}

public enum TypeDisconnectClient
{
    max_player = 0,
    by_server = 1,
    by_client_self = 2,
    insuficiente_honor = 3,
    other = 10
}

public enum TypeNoteMessage
{
	error,
	correcto,
	advertencia
}

public enum TypeKillerMessage
{
    Killed
}

public enum NumberClient
{
    None = -1,
    two = 0,
    four = 1,
    six = 2
}

public enum ModeVictory
{
    None = -1,
    LastStand = 0,
    TimeOut = 1,
    Deathmatch = 2,
    Moba = 3,
    Aventura = 10,
    Survival = 20
}

[System.Serializable]
public struct DataMapConfig
{
    public TypeGameMode mode_select;
    public int clients_connected;
    public NumberClient number_client;
    public ModeVictory mode_victory;
    public int world_select;
    public int map_select;
    public int count_data;
    public int bet_honor;
}

public enum UserAuthorized
{
    Pendient,
    NoAuthorized,
    Authorized

}
public enum TypeNetworkConfig
{
	Battle,
	Adventure,
	Survival
}

public enum TipoCompra
{
	None,
	Paquete1,
	Paquete2,
	Paquete3,
	Paquete4,
	Paquete5,
	Paquete6,
	Paquete7,
	/// <summary>
	/// ResetHabilidades is set to 500, well apart from the Paquete values 1 to 7.
	/// </summary>
	ResetHabilidades = 500
}

public interface JsonSerializable{
    string NameFile();
}
