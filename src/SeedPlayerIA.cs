/*
 * A marker that, on the server, spawns one named AI observer at its position and rotation, then
 * destroys itself on every peer. The AI appears only when the preference under key_enemyIA exists
 * and holds a nonzero integer.
 */
using UnityEngine;
using UnityEngine.Networking;

# region Seed player IA

public class SeedPlayerIA : MonoBehaviour {
  public TypeIA tipeIA;
  public NetObserverIA observer_prefab;
  public DataStatus data_IA;
  public string key_enemyIA = "enemy_";
  public string nick_name = "IA_name";
  public short characterTeam = 1;

  void Start () {
    if (NetworkServer.active && PlayerPrefs.HasKey (key_enemyIA) && PlayerPrefs.GetInt (key_enemyIA) != 0) {
      LoadIA ();
    }
    Destroy (gameObject);
  }

  public void LoadIA () {
    NetObserverIA _gObserver = Instantiate (observer_prefab, transform.position, transform.rotation);
    _gObserver.nickName = nick_name;
    _gObserver.NetworktypeIA = tipeIA;
    NetworkServer.Spawn (_gObserver.gameObject);
    _gObserver.LoadDataState (data_IA);
    _gObserver.IA_Init (characterTeam, -1);
  }
}
# endregion
