/*
 * Quits the application when CloseGame is called.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public QuitGame() { }

    public void CloseGame()
    {
        Application.Quit();
    }
}
