/*
 * Spawns the scene's networked objects on the server once the game-initialization event fires, by
 * registering InitGame in Start.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ActivateServerObject : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        GameEvent.AddEventInitGame(InitGame);
    }
    
    void InitGame()
    {
        NetworkServer.SpawnObjects();
    }
}
