/*
 * UI anchor for the match clock and holder of its scheduled events. The server spawns the
 * networked clock at match start, and every clock instance attaches itself here through SetReloj.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
public class SpawnReloj : UI_GamePlay
{
    public static SpawnReloj Instance;
    [SerializeField]
    private Game_Reloj reloj_prefab;
    public Game_Reloj reloj;
    public List<ScheduledEvent> scheduledEvent = new List<ScheduledEvent>();
    void Start()
    {
        Instance = this;
        if (NetworkServer.active)
        {
            GameEvent.AddEventInitGame(InitGame);
        }
    }

    public void InitGame()
    {       
        GameObject target = Instantiate(reloj_prefab.gameObject);
        NetworkServer.Spawn(target);
    }

    public void SetReloj(Game_Reloj reloj)
    {
        this.reloj = reloj;
        // Resets scale, rotation and position so the spawned clock sits exactly on this anchor.
        reloj.transform.SetParent(this.transform);
        reloj.transform.localScale = Vector3.one;
        reloj.transform.localEulerAngles = Vector3.zero;
        (reloj.transform as RectTransform).anchoredPosition3D = Vector3.zero;
    }
}
