/*
 * A marker for one AI observer: on the server it creates, spawns and initialises the observer at
 * the marker's position and rotation, and on every peer the marker then destroys itself.
 */
using UnityEngine;
using UnityEngine.Networking;

# region Seed player IA
public class OnlineSeedPlayerIA : MonoBehaviour {

  public TypeIA tipeIA;
  public NetObserverIA observer_prefab;
  public DataStatus data_IA;

  // id of team
  public short characterTeam = 1000;

  void Start () {
    if (NetworkServer.active) {
      LoadIA ();
    }
    Destroy (gameObject);
  }

  public void LoadIA () {
    NetObserverIA _gObserver = Instantiate (observer_prefab, transform.position, transform.rotation);
    _gObserver.NetworktypeIA = tipeIA;
    NetworkServer.Spawn (_gObserver.gameObject);
    _gObserver.LoadDataState (data_IA);
    _gObserver.IA_Init (characterTeam, -1);
  }
}
# endregion
