/*
 * Coordinates scene loading. Each client resends a load message every second until the server
 * confirms it, and the server records which lobby slot sent each message. Once every occupied slot
 * is recorded, the server tells each client, 0.3 seconds apart, that all have loaded. Clients then
 * run the queued callbacks, and callbacks added after that moment run at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/* Essa classe faz a conexão entre o servidor e clientes antes da criação da cena do jogo
 * é usado para informar ao cliente quando o servidor já criou a cena do jogo.
 * E informar ao servidor quando todos os clientes já criaram a cena do jogo
 */
public class WaitForLoadScene : MonoBehaviour {

  /* Confirmation means the server has received the client's scene load message.
   */
  public bool isConfirm = false;
  public bool isSceneGameLoad = false;
  public System.Action eventAllClientsSceneGameLoad = null;
  /// <summary>
  /// Guards the broadcast so it is sent once, even though retried messages keep arriving.
  /// </summary>
  private bool allClientLoadSceneGame = false;
  public List<NetworkLobbyPlayer> clientsSceneGameLoad = new List<NetworkLobbyPlayer> ();

  void Start(){
    isConfirm = false;
    isSceneGameLoad = false;
    eventAllClientsSceneGameLoad = null;
    allClientLoadSceneGame = false;
    clientsSceneGameLoad = new List<NetworkLobbyPlayer> ();
  }

  public static void AddEventAllClientsLoadSceneGame (System.Action action) {
    WaitForLoadScene _w = ActionNetManager.instance.waitForLoadScene;
    // Late subscribers are called immediately instead of waiting for an event that has already
    // fired.
    if (_w.isSceneGameLoad) {
      action ();
    } else {
      _w.eventAllClientsSceneGameLoad += action;
    }
  }

  void NewMessageOnServer (NetworkConnection conn) {
    foreach (NetworkLobbyPlayer l in ActionNetManager.instance.lobbySlots) {
      // Connections are matched to lobby slots by connection id; a message from a connection with
      // no slot adds nothing to the list but still triggers the all-loaded check.
      if (l && l.connectionToClient.connectionId == conn.connectionId) {
        if (!clientsSceneGameLoad.Contains (l)) {
          clientsSceneGameLoad.Add (l);
        }
        break;
      }
    }

    if (!allClientLoadSceneGame) {
      if (VerificateIfAllClientsLoadSceneGame ()) {
        allClientLoadSceneGame = true;
        StartCoroutine (SendToAllClient_AllClientsLoadSceneGame ());
      }
    }
  }
  public bool VerificateIfAllClientsLoadSceneGame () {
    foreach (NetworkLobbyPlayer l in ActionNetManager.instance.lobbySlots) {
      // Empty slots are skipped, so with two occupied slots out of four, only those two must be
      // recorded.
      if (l && !clientsSceneGameLoad.Contains (l))
        return false;
    }

    return true;
  }

  #region Client confirmation of scene load to Server

  public static void SceneIsLoad () {
    WaitForLoadScene _w = ActionNetManager.instance.waitForLoadScene;
    _w.StartCoroutine (_w.ClientSceneLoad ());
  }

  /* function responsability is wait for confirmation of server complete loaded scene */
  public IEnumerator ClientSceneLoad () {
    // Resending every second covers lost messages; repeats do no harm because the server list adds
    // each slot only once.
    while (!isConfirm) {
      SendToServer_ClientLoadSeneGame ();
      yield return new WaitForSeconds (1f);
    }
  }

  public void SendToServer_ClientLoadSeneGame () {
    NetworkConnection _connection = ActionNetManager.LocalPlayerLobby ().connectionToServer;
    _connection.Send (ClientLoadSceneGameMsg.MsgId, new ClientLoadSceneGameMsg ());
  }

  public void OnServer_ClienteLoadSceneGame (NetworkMessage netMsg) {
    NewMessageOnServer (netMsg.conn);
    // Every message is confirmed, repeats included, so a client whose confirmation was lost gets
    // another one.
    SendToClient_Confirmation (netMsg.conn);
  }

  public void SendToClient_Confirmation (NetworkConnection conn) {
    conn.Send (ConfirmToClientMsg.MsgId, new ConfirmToClientMsg ());
  }

  public void OnClient_ConfirmToClient (NetworkMessage netMsg) {
    StopCoroutine (ClientSceneLoad ());
    isConfirm = true;
  }
  #endregion

  #region Server confirmation of all the clients load the scene game

  public IEnumerator SendToAllClient_AllClientsLoadSceneGame () {
    foreach (NetworkLobbyPlayer pl in ActionNetManager.instance.lobbySlots) {
      if (pl) {
        pl.connectionToClient.Send (AllClientsLoadSceneGame.MsgId, new AllClientsLoadSceneGame ());
        yield return new WaitForSecondsRealtime (0.3f);
      }
    }
  }

  public void OnClient_AllClientsLoadSceneGame (NetworkMessage netMsg) {
    isSceneGameLoad = true;
    if (eventAllClientsSceneGameLoad != null) {
      eventAllClientsSceneGameLoad ();
    }

  }
  #endregion

}
