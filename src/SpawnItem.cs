/*
 * Spawns power-up and life items at fixed locations on a repeating timer once a start delay has
 * run out. Each wave picks a random prefab for every location and spawns it on the network. It
 * sets the item's Damage lifetime so it is gone 1.5 s before the next wave. The two item kinds
 * keep separate timers but share the spawned flag.
 */
using UnityEngine.Networking;
using UnityEngine;

public class SpawnItem : MonoBehaviour
{
    [Header("Item Prefabs")]
    [Tooltip("PowerUp Item prefab")]
    public GameObject[] powerUp;
    [Tooltip("Life Item prefab")]
    public GameObject[] life;

    [Header("Spawn location")]
    public Transform[] powerUpSpawnLocation;
    public Transform[] lifeSpawnLocation;

    private GameObject newItem;
    private float _PowerUpTimeSpawn;
    private float _LifeItemTimeSpawn;
    private bool spawned;

    [Tooltip("Time to start the ferst spawn")]
    public float startTime = 10.0f;
    [Tooltip("Time to respawn the power up items")]
    public float powerUpSpawnTime = 60.0f;
    [Tooltip("Time to respawn the life item")]
    public float lifeSpawnTime = 60.0f;

	private void FixedUpdate()
	{
        // The start delay runs out first. Both wave timers begin at zero, so both kinds spawn in
        // the first step after the delay.
        if (startTime > 0)
        {
            startTime -= Time.fixedDeltaTime;
        }

        if (startTime <= 0)
        {
            _LifeItemTimeSpawn -= Time.fixedDeltaTime;
            _PowerUpTimeSpawn -= Time.fixedDeltaTime;

            if (_PowerUpTimeSpawn <= 0)
            {
                PowerUpSpawn();
                // The flag is cleared right after each call, so power-ups and life items can both
                // spawn in the same step.
                spawned = false;
            }

            if (_LifeItemTimeSpawn <= 0)
            {
                LifeSpawn();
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
                // The integer form of Random.Range excludes the upper bound, so x stays a valid
                // index from 0 to Length-1.
                int x = Random.Range(0, powerUp.Length);

                
                newItem = Instantiate(powerUp[x], powerUpSpawnLocation[i].position, powerUp[x].transform.rotation) as GameObject;
                // For example, a 60 s wave timer gives items a 58.5 s lifetime, which clears a
                // location before it is filled again. Each prefab must carry a Damage component.
                newItem.GetComponent<Damage>().destructionTime = powerUpSpawnTime - 1.5f;

				NetworkServer.Spawn(newItem);
			}

            _PowerUpTimeSpawn = powerUpSpawnTime;
        }
	}

	void LifeSpawn()
    {
        if (!spawned)
        {
            spawned = true;
            for (int i = 0; i < lifeSpawnLocation.Length; i++)
            {
                int x = Random.Range(0, life.Length);
                newItem = Instantiate(life[x], lifeSpawnLocation[i].position, life[x].transform.rotation) as GameObject;
                newItem.GetComponent<Damage>().destructionTime = lifeSpawnTime - 1.5f;

				NetworkServer.Spawn(newItem);
			}

            // Resetting the timer here is what schedules the next wave of life items.
            _LifeItemTimeSpawn = lifeSpawnTime;
        }
	}


}
