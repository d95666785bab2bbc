/*
 * Starts a match: Start loads the map scene a frame later, and when every client has loaded it,
 * the registered callback fires the load-scene event, waits 2.5 seconds, raises init-game and
 * removes the loading objects.
 */
using System.Collections;
using UnityEngine;

public class InitGamePlayer : MonoBehaviour {

  public GameObject[] obj_loading;
  public LoaderEscena loaderEscena;

  private void Awake () {
    Input.multiTouchEnabled = true;
    ActionNetManager.instance.inGame = true;
    WaitForLoadScene.AddEventAllClientsLoadSceneGame (AllClientsLoadSceneGame);
  }

  public void AllClientsLoadSceneGame () {
    GameEvent.ApplyLoadScene ();
    StartCoroutine (WaitInstanceHero ());
  }

  void Start () {
    StartCoroutine (LoadSceneGame ());
  }

  public IEnumerator LoadSceneGame () {
    yield return null;
    loaderEscena.LoadEsceneGame ();
  }

  IEnumerator WaitInstanceHero () {
    yield return new WaitForSeconds (2.5f);
    DestroyObjectLoading ();
  }

  void DestroyObjectLoading () {
    GameEvent.ApplyInitGame ();
    foreach (GameObject g in obj_loading) {
      Destroy (g);
    }

    // The lobby callback is optional, so it is invoked only when something has subscribed to it.
    if (ActionNetManager.instance.eventLobby.eventInitGame != null) {
      ActionNetManager.instance.eventLobby.eventInitGame ();
    }

  }
}
