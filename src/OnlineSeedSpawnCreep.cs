/*
 * Spawns AI creeps on the server on a timer that starts when the game initialises. The first creep
 * comes after spawnFirstDelay, then one every respawnTime, either forever or numberOfSpawn times.
 * Clients discard the spawner, and a creep can be set to end the game when it dies.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;

public class OnlineSeedSpawnCreep : MonoBehaviour {
  /* Esse script deve ser usado pela NPC inimigo responsável pelo objetivo do game
   * pode ser um monstro de bioma
   */

  [Header("Condisiones")]
  public bool victoryGameOnKillerCreep = false;

  public float spawnFirstDelay = 2f;
  public bool InfiniteSpawn = true;
  public int numberOfSpawn = 1;
  public float respawnTime = 3f;
  [Header("Datos")]
  public TypeIA tipeIA;
  public NetObserverIA observer_prefab;
  public DataStatus data_IA;
  public short characterTeam = 5;
  private int _numberOfSpawn;

  void Start () {
    if (!NetworkServer.active) {
      Destroy (gameObject);
      return;
    }

    _numberOfSpawn = numberOfSpawn;
    // Stays disabled so FixedUpdate does not count down until the init-game event enables it
    // again.
    enabled = false;
    GameEvent.AddEventInitGame (InitGame);
  }

  void InitGame () {
    enabled = true;
  }

  public void FixedUpdate () {
    // The first-delay field is reused as the countdown, so with a 2s delay and a 3s respawn,
    // creeps spawn at about 2s, 5s and 8s.
    spawnFirstDelay -= Time.fixedDeltaTime;
    if (spawnFirstDelay <= 0) {
      if (_numberOfSpawn > 0) {
        spawnFirstDelay = respawnTime;
        if (NetworkServer.active) {
          LoadIA ();
          if (!InfiniteSpawn) {
            _numberOfSpawn--;
          }
        }

      } else if (!InfiniteSpawn) {
        enabled = false;
      }
    }
  }

  public void LoadIA () {
    NetObserverIA _gObserver = Instantiate (observer_prefab, transform.position, transform.rotation);
    _gObserver.NetworktypeIA = tipeIA;
    NetworkServer.Spawn (_gObserver.gameObject);
    _gObserver.LoadDataState (data_IA);
    _gObserver.IA_Init (characterTeam, -1);
    NavMeshAgent _Agent = _gObserver.GetComponent<NavMeshAgent> ();

    if (victoryGameOnKillerCreep) {
      _gObserver.eventHeroDead += (DataHeroDead dd) => {
        ControllerVictory.EndGameNetwork (0);
      };
    }

  }

}
