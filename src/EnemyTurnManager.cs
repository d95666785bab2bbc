/*
 * Activates one enemy group chosen by a level number kept in PlayerPrefs under CurrentLevel. Start
 * passes InitGame to GameEvent.AddEventInitGame. On a non-server instance, InitGame destroys this
 * object; otherwise it reads the level, shows a message and activates one demoEnemy entry.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyTurnManager : NetworkBehaviour
{
    public GameObject[] demoEnemy;
    public int currentLevel;

    public EnemyTurnManager()
    {
    }

    void Start()
    {
        GameEvent.AddEventInitGame(InitGame);
    }

    public void InitGame()
    {
        if(!isServer)
        {
            Destroy(this.gameObject);
            return;
        }

        GetCurrentLevel();
        ActivateLevelEnemy();
    }

    private void ActivateLevelEnemy()
    {
        NoteMessageController.AddMessage("<size=25>Lucha contra enemigos del nivel</size>\n<size=60>" + currentLevel + "</size>", TypeNoteMessage.correcto, TypeDelay.lento);

        // Levels past the array reuse the last entry, so with three entries level 5 activates
        // demoEnemy[2].
        if(currentLevel < demoEnemy.Length)
            demoEnemy[currentLevel].SetActive(true);
        else
            demoEnemy[demoEnemy.Length - 1].SetActive(true);
    }


    public void GetCurrentLevel()
    {
        if (PlayerPrefs.HasKey("CurrentLevel"))
            currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        else
        {
            currentLevel = 0;
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        }
            
    }
    /// <summary>
    /// Increments first and then saves, so level 2 becomes 3 and 3 is stored.
    /// </summary>
    public void SetNextLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", ++currentLevel);
    }

    /// <summary>
    /// Only the stored key is reset; currentLevel keeps its value until GetCurrentLevel reads the
    /// key again.
    /// </summary>
    public void ResetLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", 0);
    }
}
