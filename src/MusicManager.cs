using UnityEngine;

/// <summary>
/// Background music, muted while the app options have the music off.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public AudioSource music;

    void Start()
    {
        UpdateMute();
    }

    public static void UpdateMute()
    {
        foreach (MusicManager manager in FindObjectsOfType<MusicManager>())
        {
            manager.music.mute = !DataStore1.dataApp.enableMusca;
        }
    }
}
