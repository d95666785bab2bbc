using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public partial class NetDataMotion {
  public Vector3 delta_motion;
  public Vector3 pos_destino;
  public float time_emit;
  public NetDataMotion (Vector3 delta_motion, Vector3 pos_destino, float time_emit) {
    this.delta_motion = delta_motion;
    this.pos_destino = pos_destino;
    this.time_emit = time_emit;
  }

  public NetDataMotion (Vector3 pos_destino, float time_emit) {
    this.pos_destino = pos_destino;
    this.time_emit = time_emit;
  }

}

/* Essa classe é uma extensão do gameObject Player
 * Ele é responsável por receber a lista de NetDataMotion que
 * é a lista de posições correta do hero
 */
public class MarionetaPlayer : MonoBehaviour {
  public CharacterController cc;
  public NetObserver observerPlayer;
  public List<NetDataMotion> list_data_motion;
  [Range (0, 1)]
  public float latencia_server_cliente;
  public float razon_de_reconciliacion = .1f;

  /// <summary>
  /// Clears pending motions so old predictions are not compared with the new start position.
  /// </summary>
  public void setStartTransform (Vector3 startPos, Vector3 startRotate) {
    transform.position = startPos;
    transform.eulerAngles = startRotate;
    list_data_motion.Clear ();
  }

  public void setMovement (Vector3 movement) {
    cc.Move (movement);
  }

  /*Essa função faz a reconciliação do cliente com o servidor
   * Comparando o NetDataMotion do server com o NetDataMotion do client
   */
  public void reconciliacionClienteServer (NetDataMotion d_server) {
    for (int i = 0; i < list_data_motion.Count; i++) {
      NetDataMotion d_local = list_data_motion [i];
      if (d_local.time_emit > d_server.time_emit) {
        LossPk.orderPK ();
        return;
      } else if (d_local.time_emit == d_server.time_emit) {
        prediccion (d_local, d_server, i != (list_data_motion.Count - 1));
        list_data_motion.RemoveAt (i); // removendo todos dados locais mais antigos e inclusive já confirmados e já reconciliados
        return;
      } else {
        list_data_motion.RemoveAt (i); // removendo todos dados locais mais antigos e inclusive já confirmados e já reconciliados
        i--;
        LossPk.lossPK ();
      }
    } //end loop

  }

  /// <summary>
  /// The flag passed in is true when the matched entry is not the newest local one.
  /// </summary>
  public void prediccion (NetDataMotion data_local, NetDataMotion data_server, bool is_last) {
    if (is_last) {
      // Latency is half the round trip; for example, emitted at 10.0 and now 10.4 gives 0.2.
      latencia_server_cliente = (Time.time - data_server.time_emit) / 2;

      // Moves only 10% of the way toward the server position by default, so corrections are
      // smoothed.
      Vector3 new_pos = Vector3.Lerp (transform.position, data_server.pos_destino, razon_de_reconciliacion);
      transform.position = new_pos;

      // Replays the local motion scaled by latency to cover travel since the server state.
      Vector3 delta_motion = data_local.delta_motion * latencia_server_cliente;
      setMovement (delta_motion);
    } else {
      Vector3 delta_motion = data_local.delta_motion * latencia_server_cliente;
      // Otherwise the position snaps straight to the server position.
      transform.position = data_server.pos_destino;
    }
  }
}
