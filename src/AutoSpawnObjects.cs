using UnityEngine.Networking;
using UnityEngine;

//Activa el Auto Spawn Objects: para que spawneen los objetos guardados en la escena dada por connection server crea players.

public class AutoSpawnObjects : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameEvent.AddEventInitGame(InitGame);
    }

    void InitGame()
    {
        // Scene network objects are spawned when the game-start event fires, not in Start.
        NetworkServer.SpawnObjects();
    }
}
