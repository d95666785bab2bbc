/*
 * Activates spawn objects one at a time after the game starts. All spawns are hidden in Awake.
 * Once the init-game event fires, each physics step counts down a timer, and each time it runs out
 * the next spawn is activated. After the last spawn, the component tells
 * ControllerEliminatedEnemies the waves are over and disables itself.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
    public GameObject[] SeedSpawns;
    bool StartWave;
    public float EnemySpawmTime = 5;

    int _waveNumber = 0;
    /// <summary>
    /// The timer starts at 0, so the first spawn activates on the first step after the game starts.
    /// </summary>
    float _enemySpawmTime;
    void Awake()
    {
        foreach (var item in SeedSpawns)
        {
            item.SetActive(false);
        }
    }
    void Start()
    {
        ControllerEliminatedEnemies.StartWaitForWaves();
        GameEvent.AddEventInitGame(InitGame);
        _waveNumber = 0;
    }

    void InitGame()
    {
        StartWave = true;
    }

    void FixedUpdate()
    {
        if (!StartWave)
            return;

        _enemySpawmTime -= Time.fixedDeltaTime;
        if (_enemySpawmTime <= 0)
        {
            if (SeedSpawns.Length > _waveNumber)
            {
                _enemySpawmTime = EnemySpawmTime;
                SeedSpawns[_waveNumber].SetActive(true);
                _waveNumber++;
                Debug.Log(_waveNumber);
            }
            else
            {
                ControllerEliminatedEnemies.EndWaitForWaves();
                this.enabled = false;
            }
        }
    }
}
