/*
 * Reports the scene as loaded on start, then polls each late frame until the local observer
 * exists, starts it once and destroys itself.
 */
using UnityEngine;

public class InitPlayerLocal : MonoBehaviour {

  void Start () {
    WaitForLoadScene.SceneIsLoad ();
  }

  private void LateUpdate () {
    NetObserverPlayer[] observers = GameObject.FindObjectsOfType<NetObserverPlayer> ();
    foreach (NetObserverPlayer obs in observers) {
      if (obs.isLocalPlayer) {
        obs.StartThenLoadSceneWorld ();
        Destroy (gameObject);
        break;
      }
    }
  }

}
