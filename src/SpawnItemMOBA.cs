/*
 * Spawns power-up items at fixed locations once a start delay has run out, then again every
 * powerUpSpawnTime seconds. Each location gets a randomly chosen prefab, spawned on the network
 * with its Damage lifetime set 1.5 s short of the next wave.
 */
using UnityEngine.Networking;
using UnityEngine;

public class SpawnItemMOBA : MonoBehaviour
{
    [Header("Item Prefabs")]
    [Tooltip("PowerUp Item prefab")]
    public GameObject[] powerUp;
    
    [Header("Spawn location")]
    public Transform[] powerUpSpawnLocation;

    private GameObject newItem;
    private float _PowerUpTimeSpawn;
    private bool spawned;

    [Tooltip("Time to start the first spawn")]
    public float startTime = 10.0f;

    [Tooltip("Time to respawn the power up items")]
    public float powerUpSpawnTime = 60.0f;

	private void FixedUpdate()
	{
        if (startTime > 0)
        {
            startTime -= Time.fixedDeltaTime;
        }

        if (startTime <= 0)
        {
            
            _PowerUpTimeSpawn -= Time.fixedDeltaTime;

            // The wave timer starts at zero, so the first wave comes in the first step after the
            // delay.
            if (_PowerUpTimeSpawn <= 0)
            {
                PowerUpSpawn();
                spawned = false;
            }

            
        }
    }

    void PowerUpSpawn()
    {
        if (!spawned)
        {
            spawned = true;

            for (int i = 0; i < powerUpSpawnLocation.Length; i++)
            {
                int x = Random.Range(0, powerUp.Length);

                
                newItem = Instantiate(powerUp[x], powerUpSpawnLocation[i].position, powerUp[x].transform.rotation) as GameObject;
                // For example, 60 s between waves gives each item 58.5 s before its Damage timer
                // removes it. Each prefab must carry a Damage component.
                newItem.GetComponent<Damage>().destructionTime = powerUpSpawnTime - 1.5f;
                NetworkServer.Spawn(newItem);
            }

            _PowerUpTimeSpawn = powerUpSpawnTime;
        }
	}

	
}
