/*
 * Additively loads the map scene chosen in the local lobby player's map settings, then destroys
 * its own object; without a network manager it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderEscena : MonoBehaviour {

  public MapDB map_db;

  public void LoadEsceneGame () {
    if (ActionNetManager.instance) {
      NetPlayerLobby player_local = ActionNetManager.LocalPlayerLobby ();
      SceneManager.LoadSceneAsync (map_db.GetWorlds
                              (player_local.dataMapConfig.world_select).maps [player_local.dataMapConfig.map_select].nameScene, LoadSceneMode.Additive);
      Destroy (gameObject);
    }
  }
}
