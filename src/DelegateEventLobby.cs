/*
 * Holds the lobby's event hooks for inspector wiring. EventNetManager calls serverAcceptClient and
 * eventRedyForStart.
 */
using UnityEngine;

public class DelegateEventLobby : MonoBehaviour
{
	/// <summary>
	/// Its bool result decides whether OnServerConnect admits a remote client.
	/// </summary>
	public ServerAcceptClient serverAcceptClient;
	public SimpleEvent eventRedyForStart;
	public SimpleEvent eventInitLoading;
	public EventInitGame eventInitGame;
	public EventSetModoPartida eventSetModoPartida;
	public EventInsertClientInRanura eventInsertClientInRanura;
	public EventAddClientInRanura eventAddClientInRanura;
	public EventEnterClientInLobby eventEnterClientInLobby;
	public EventChangeRanura eventChangeRanura;
}
