/*
 * Shows a dead hero's remaining time: it makes the panel visible, writes each time update from the
 * killer data into the text, and hides the panel when that data is destroyed.
 */
using SDD.Events;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame_TargetDeadTime : MonoBehaviour
{
    public Text text;

    public void SetNetDataKillerPlayer(NetDataKillerPlayer netDataKillerPlayer)
    {
        gameObject.SetActive(true);

        netDataKillerPlayer.onUpdateTime += (short time_dead) =>
        {
            if (text)
            {
                text.text = string.Empty + time_dead;
            }
        };

        netDataKillerPlayer.onDestroy += () =>
        {
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        };
    }
}
